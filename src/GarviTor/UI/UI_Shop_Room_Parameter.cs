/*
 * Carries the room type for UI_Shop_Room, Unknown unless given to the constructor, and an optional
 * character info.
 */
using GarviTor;
using GarviTor.Common;

namespace GarviTor.UI
{
    public class UI_Shop_Room_Parameter : UIParameterBase
    {
        public UI_Shop_Room.UIRoomType type = UI_Shop_Room.UIRoomType.Unknown;
        public CharacterInfo characterInfo;
        public UI_Shop_Room_Parameter(UI_Shop_Room.UIRoomType t)
        {
            type = t;
        }
    }
}
