namespace LorreNor.ProcessFlow.Serialization
{
    /// <summary>
    /// Объект, который сохраняется в сериализационный элемент <see cref="Element"/> и восстанавливается из него.
    /// </summary>
    public interface ISupportsSerialization
    {
        /// <summary>
        /// Возвращает сериализационное представление объекта.
        /// </summary>
        Element GetSerializationElement();

        /// <summary>
        /// Заполняет объект из сериализационного представления.
        /// </summary>
        void ImposeFromSerializationElement(Element element);
    }
}
