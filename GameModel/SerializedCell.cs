using ProtoBuf;

namespace GameModel
{
    /// <summary>
    /// Контейнер-структура данных ячейки для сериализации всей игровой сессии.
    /// </summary>
    [ProtoContract]
    public struct SerializedCell
    {
        [ProtoMember(100)]
        public int GroupId;

        [ProtoMember(200)]
        public EffectType EffectType;

        /// <summary>
        /// Модификаторы элемента. Обращаться только через обертку <see cref="PropType"/>
        /// </summary>
        [ProtoMember(300)]
        public int PropTypeInt;

        /// <summary>
        /// Обертка над полем <see cref="PropTypeInt"/>
        /// </summary>
        public PropType PropType
        {
            get { return (PropType)this.PropTypeInt; }
            set { this.PropTypeInt = (int)value; }
        }
    }
}
