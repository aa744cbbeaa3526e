namespace LorreNor.EventPubSub
{
    /// <summary>Этот класс описывает область действия для публикаций и подписчиков.</summary>
    public enum EventScope : byte
    {
        /// <summary>Публикации и подписки, которые действуют только в рамках текущего процесса.</summary>
        Local                = 0,

        /// <summary>Публикации и подписки, которые действуют между двумя процессами.</summary>
        GlobalNonTransitive  = 1,

        /// <summary>Публикации и подписки, которые действуют между разными процессами.</summary>
        GlobalTransitive     = 2        
    }
}
