/*
 * Stack over an array whose size is fixed in the constructor; a Push beyond the capacity, or a Pop
 * on an empty stack, throws IndexOutOfRangeException.
 */
namespace Assets.Scripts.Common
{
    /// <summary>
    /// A fixed-capacity stack for the view pools.
    /// </summary>
    public class ArrayStack<T>
    {
        private readonly T[] items;
        private int count;

        public ArrayStack(int capacity)
        {
            this.items = new T[capacity];
        }

        public int Count { get { return this.count; } }

        public void Push(T item)
        {
            this.items[this.count++] = item;
        }

        public T Pop()
        {
            T item = this.items[--this.count];
            // Clearing the slot drops the stack's reference, so a popped object is not kept alive.
            this.items[this.count] = default(T);
            return item;
        }
    }
}
