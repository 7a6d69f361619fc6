namespace echo.queue
{
    /// <summary>
    /// Min-priority queue of indexes into a key array the caller owns (a binary heap); Pop gives the
    /// index with the smallest key. After lowering the key of a queued index, call ChangePriority.
    /// </summary>
    public class IndexedPriorityQueue
    {
        private float[] m_keys;

        //堆，从1开始
        private int[] m_heap;

        //索引在堆里的位置
        private int[] m_positions;

        private int m_size;

        public IndexedPriorityQueue(float[] keys)
        {
            m_keys = keys;
            m_heap = new int[keys.Length + 1];
            m_positions = new int[keys.Length];
            m_size = 0;
        }

        public bool IsEmtpy()
        {
            return m_size == 0;
        }

        public void Insert(int index)
        {
            ++m_size;
            m_heap[m_size] = index;
            m_positions[index] = m_size;
            ReorderUpwards(m_size);
        }

        /// <summary>
        /// Removes and returns the index with the smallest key.
        /// </summary>
        public int Pop()
        {
            Swap(1, m_size);
            --m_size;
            ReorderDownwards(1);
            return m_heap[m_size + 1];
        }

        public void ChangePriority(int index)
        {
            ReorderUpwards(m_positions[index]);
        }

        private void Swap(int a, int b)
        {
            int temp = m_heap[a];
            m_heap[a] = m_heap[b];
            m_heap[b] = temp;
            m_positions[m_heap[a]] = a;
            m_positions[m_heap[b]] = b;
        }

        private void ReorderUpwards(int pos)
        {
            while (pos > 1 && m_keys[m_heap[pos / 2]] > m_keys[m_heap[pos]])
            {
                Swap(pos / 2, pos);
                pos /= 2;
            }
        }

        private void ReorderDownwards(int pos)
        {
            while (2 * pos <= m_size)
            {
                int child = 2 * pos;
                if (child < m_size && m_keys[m_heap[child + 1]] < m_keys[m_heap[child]])
                {
                    ++child;
                }
                if (m_keys[m_heap[pos]] <= m_keys[m_heap[child]])
                {
                    break;
                }
                Swap(pos, child);
                pos = child;
            }
        }
    }
}
