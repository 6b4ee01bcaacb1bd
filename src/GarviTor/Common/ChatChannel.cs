namespace GarviTor.Common
{
        /// <summary>
        /// Fixed uint values. Renumbering changes what every stored channel number means.
        /// </summary>
        public enum ChatChannel : uint 
        {
        		World		= 0,			// 世界频道
        		Private		= 1,			// 私聊
        		Guild		= 2,			// 公会频道
        		System		= 3,			// 系统
        }
}
