namespace GameLibrary.Axe
{
    /// <summary>
    /// Hands out the objects of its storage in turn, making each with the factory the first time
    /// its slot comes up. After a full round the oldest object is handed out again, whether or not
    /// it is still in use.
    /// </summary>
    public class Pool<T> where T : class
    {
        private T[] storage;
        private Factory<T> factory;
        private int next = 0;

        public Pool(T[] storage, Factory<T> factory)
        {
            this.storage = storage;
            this.factory = factory;
        }

        public T alloc()
        {
            if (storage[next] == null)
            {
                storage[next] = factory();
            }
            T item = storage[next];
            next = (next + 1) % storage.Length;
            return item;
        }
    }
}
