/// <summary>
/// Queue that hands out the item with the lowest priority first.
/// </summary>
interface IPriorityQueue<T>
{
	int Count { get; }

	void Enqueue(T item, int priority);
	T Dequeue();
}
