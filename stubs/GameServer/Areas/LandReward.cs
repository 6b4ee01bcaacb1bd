// The game server stand-in, daily login reward: the month's data pushed once per session, the day count and the claim.
using System;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public partial class GameServer
    {
        /// <summary>
        /// LandRewardAddRefreshData 388, pushed once per session when the first level after
        /// entering the game has loaded (SceneLoadSuccessful): the client then asks for the day
        /// count (386). Pushed earlier, the popup would open on the log-in level and be lost.
        /// </summary>
        internal void PushLandReward(ClientSession session)
        {
            if (session.LandRewardPushed)
            {
                return;
            }
            session.LandRewardPushed = true;
            SerialStream body = Wire.NewBody().UInt((uint)DateTime.Today.Month).Int(World.LoginRewardDays);
            for (int day = 1; day <= World.LoginRewardDays; day++)
            {
                LandRewardItemInfo item = World.LoginReward(day);
                body.UInt(item.nItemIndex).UInt(item.nGiftID).UInt(item.nVisualType).Int(item.nMoney).Int(item.nGold).Str(item.strIconName).Str(item.strItemName);
            }
            session.Send(NetPacketDef.LandRewardAddRefreshData, body);
        }

        /// <summary>
        /// LandRewardAddRequest 386 -> 387 (gifts taken this month, 1 when today's is taken, 0).
        /// </summary>
        [Handles(NetPacketDef.LandRewardAddRequest)]
        private void OnLandRewardStatus(ClientSession session, SerialStream body)
        {
            if (session.Account == null)
            {
                return;
            }
            Account a = session.Account;
            session.Send(NetPacketDef.LandRewardAddResponse, Wire.NewBody().Int((int)a.LoginDays).Int(a.LoginGiftTakenToday ? 1 : 0).Int(0));
        }

        /// <summary>
        /// LandRewardAddGetRewardRequest 389: gives the next day's gift (coins or gold) and answers
        /// 390 (1, gift id), then the role property with the new balance; a gift already taken
        /// today (or a full month) is refused with 390 (0, 0).
        /// </summary>
        [Handles(NetPacketDef.LandRewardAddGetRewardRequest)]
        private void OnLandRewardClaim(ClientSession session, SerialStream body)
        {
            if (session.Account == null)
            {
                return;
            }
            Account a = session.Account;
            if (a.LoginGiftTakenToday || a.LoginDays >= World.LoginRewardDays)
            {
                session.Send(NetPacketDef.LandRewardAddGetRewardResponse, Wire.NewBody().Int(0).Int(0));
                return;
            }
            LandRewardItemInfo item = World.LoginReward((int)a.LoginDays + 1);
            a.LoginDays++;
            a.LoginGiftTakenOn = DateTime.Today;
            a.Money += item.nMoney;
            a.Gold += item.nGold;
            session.Send(NetPacketDef.LandRewardAddGetRewardResponse, Wire.NewBody().Int(1).Int((int)item.nGiftID));
            SendRoleProperty(session);
        }
    }
}
