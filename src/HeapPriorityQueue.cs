using System;
using System.Collections.Generic;

/// <summary>
/// Binary min-heap kept in a list. The children of i sit at 2i+1 and 2i+2, and its parent sits at
/// (i-1)/2.
/// </summary>
class HeapPriorityQueue<T> : IPriorityQueue<T> {
	private List<PriorityQueueNode<T>> _queue;

	public int Count {
		get {
			return _queue.Count;
		}
	}

	public HeapPriorityQueue() {
		_queue = new List<PriorityQueueNode<T>>();
	}

	public void Enqueue(T item, int priority) {
		_queue.Add(new PriorityQueueNode<T>(item, priority));

		int ci = _queue.Count - 1; // child index; start at end
		while (ci > 0) {
			int pi = (ci - 1) / 2; // parent index
			// Equal priorities stop the sift, so items with the same priority come out in no fixed
			// order.
			if (_queue[ci].CompareTo(_queue[pi]) >= 0)
				break; // child item is larger than (or equal) parent so we're done

			var tmp = _queue[ci];
			_queue[ci] = _queue[pi];
			_queue[pi] = tmp;
			ci = pi;
		}
	}

	public T Dequeue() {
		// assumes pq is not empty; up to calling code
		int li = _queue.Count - 1; // last index (before removal)
		var frontItem = _queue[0];   // fetch the front
		_queue[0] = _queue[li];
		_queue.RemoveAt(li);

		// With one item left, li becomes -1 and the loop exits at once, leaving the queue empty.
		--li; // last index (after removal)
		int pi = 0; // parent index. start at front of pq

		while (true) {
			int ci = pi * 2 + 1; // left child index of parent
			if (ci > li)
				break;

			int rc = ci + 1; // right child
			if (rc <= li && _queue[rc].CompareTo(_queue[ci]) < 0) // if there is a rc (ci + 1), and it is smaller than left child, use the rc instead
				ci = rc;

			if (_queue[pi].CompareTo(_queue[ci]) <= 0)  // if parent is smaller than the smallest ci, then stop
				break;

			var tmp = _queue[pi];
			_queue[pi] = _queue[ci];
			_queue[ci] = tmp; // swap parent and child
			pi = ci;
		}
		return frontItem.Item;
	}
}
