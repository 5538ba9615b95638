/*
 * Pairs an item with a float priority; comparison orders nodes by priority alone, lowest first.
 */
using System;

class PriorityQueueNode<T> : IComparable {

	public PriorityQueueNode(T item, float priority) {
		Item = item;
		Priority = priority;
	}

	public T Item { get; private set; }
	public float Priority { get; private set; }

	public int CompareTo(object obj) {
		return Priority.CompareTo((obj as PriorityQueueNode<T>).Priority);
	}
}
