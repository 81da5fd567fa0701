namespace DragonBones
{
    /**
     * @language zh_CN
     * 一个可以发送带数据的事件的对象接口。
     * @see dragonBones.EventObject
     * @version DragonBones 5.0
     */
    public interface IEventDispatcher<T>
    {
        /**
         * @language zh_CN
         * 检查是否对特定事件类型具有任何侦听器。
         * @param type 事件类型。
         * @returns 如果具有指定类型的侦听器，则为 true；否则为 false。
         * @version DragonBones 4.5
         */
        bool HasEventListener(string type);
        /**
         * @language zh_CN
         * 添加事件侦听器，以便侦听器对象可以响应事件。
         * @param type 事件的类型。
         * @param listener 要添加的侦听器(处理函数)。
         * @see dragonBones.IEventDispatcher#removeEvent()
         * @version DragonBones 4.5
         */
        void AddEventListener(string type, ListenerDelegate<T> listener);
        /**
         * @language zh_CN
         * 从 EventDispatcher 对象中删除侦听器。
         * @param type 事件的类型。
         * @param listener 要删除的侦听器对象。
         * @see dragonBones.IEventDispatcher#addEvent()
         * @version DragonBones 4.5
         */
        void RemoveEventListener(string type, ListenerDelegate<T> listener);
        /**
         * @language zh_CN
         * 向事件流中派发一个事件。
         * @param type 事件类型。
         * @param eventObject 事件数据，可通过 EventObject.data 访问。
         * @param T 事件类型
         * @see dragonBones.EventObject
         * @version DragonBones 5.0
         */
        void DispatchEvent(string type, T eventObject);
    }

    /// <summary>
    /// The listener gets the event type string along with the event object, so one handler can be
    /// registered for several types and branch on it. T matches the dispatcher's event type,
    /// EventObject for armature proxies.
    /// </summary>
    public delegate void ListenerDelegate<T>(string type, T eventObject);
}
