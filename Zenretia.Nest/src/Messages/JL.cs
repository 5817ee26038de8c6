namespace Zenretia.Nest.Messages
{
    /// <summary>
    /// 标记设置发生变化的消息对象。
    /// </summary>
    public class MarkerSettingsChanged
    {
        private Models.MkMarker marker;
        /// <summary>
        /// 构造函数，用于初始化消息类实例
        /// </summary>
        /// <param name="marker">marker</param>
        public MarkerSettingsChanged(Models.MkMarker marker)
        {
            this.marker = marker;
        }
        /// <summary>
        /// 变更标记
        /// </summary>
        public Models.MkMarker Marker { get => marker; set => marker = value; }
    }

    /// <summary>
    /// 标记卡片数量发生变化的消息对象
    /// </summary>
    public class MarkerCardsQuantityChanged
    {
        private readonly int totalQuantity;

        /// <summary>
        /// 构造函数，用于初始化消息类实例
        /// </summary>
        /// <param name="totalQuantity">卡片总数</param>
        public MarkerCardsQuantityChanged(int totalQuantity)
        {
            this.totalQuantity = totalQuantity;
        }
        /// <summary>
        /// 卡片总数
        /// </summary>
        public int TotalQuantity => totalQuantity;
    }

    /// <summary>
    /// 标记内位于排样位置发生变化的消息对象。
    /// </summary>
    public class MarkerPlacesChanged
    {
        private readonly Models.MkMarker marker;
        /// <summary>
        /// 构造函数，用于初始化消息类实例
        /// </summary>
        /// <param name="marker">待广播的marker实例</param>
        public MarkerPlacesChanged(Models.MkMarker marker)
        {
            this.marker = marker;
        }

        /// <summary>
        /// 发生位置变化的标记
        /// </summary>
        public Models.MkMarker Marker => marker;
    }

    /// <summary>
    /// 标记布局平移中心变化的消息对象
    /// </summary>
    public class MarkerLayoutPanCenter
    {
        private readonly Numerics.Vector2d pointWorld;
        /// <summary>
        /// 构造函数，用于初始化消息类实例
        /// </summary>
        /// <param name="pointWorld">世界坐标</param>
        public MarkerLayoutPanCenter(Numerics.Vector2d pointWorld)
        {
            this.pointWorld = pointWorld;
        }
        /// <summary>
        /// 世界坐标
        /// </summary>
        public Numerics.Vector2d PointWorld => pointWorld;
    }
}
