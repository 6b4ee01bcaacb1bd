/*
 * Decides when the local player's movement is sent to the server and builds the message.
 * ChiefRoleController calls Update each frame, which compares the current state with the record of
 * the last send. A send is chosen when position drifts from a prediction, velocity turns or
 * changes speed, height changes, the head turns, or too much time has passed. Sends are limited to
 * one per MinSynchronizeTime unless forced. RequestSynchronize copies lastSynchronizeInfo into a
 * RoleSyncInfo for the game.
 */
using System;
using UnityEngine;
using GarviTor.Common;

namespace GarviTor {
    public class PlayerSynchronizeInfo
    {
        public Vector3 position { get; set; }
        public Vector3 velocity { get; set; }
        public ulong time { get; set; }
        public Vector3 direction { get; set; }
        public PlayerSynchronizeInfo()
        {
            position = Vector3.zero;
            velocity = Vector3.zero;
            time = 0;
        }
    }

    public class PlayerSynchronize
    {
        /// <summary>
        /// Times are milliseconds of server time: a send is due after 3000 ms without one, and
        /// sends closer than 200 ms apart are held back unless forced.
        /// </summary>
        public static ulong ForceSynchronizeTime = 3000; // 强制同步固定时钟.
        public static float ForceSynchronizeDirectionAngle = 20; // 强制同步 view.
        public static float ForceSynchronizeVelocityValue = 1.5f; // 强制同步速度.
        public static float MinSynchronizeTime = 200;  // 同步间隔，

        public static float ForceSynchronizeHeightOffsetValue = 0.01f; // 强制同步高度差.
        public static float ForceSynchronizeHitDistanceValue = 0.05f; // 强制同步反馈位置差距.

        private PlayerSynchronizeInfo lastSynchronizeInfo = new PlayerSynchronizeInfo();
        private Vector3 oldPosition = Vector3.zero;

        public void UpdateSynchronizeInfo(Vector3 pos, Vector3 velocity)
        {
            lastSynchronizeInfo.position = pos;
            lastSynchronizeInfo.velocity = velocity;
			lastSynchronizeInfo.time =Game.Instance ().GetServerTimeLong ();
        }

		public void Update(Transform transformPlayer, bool bForceSynchronize, Vector3 velocity, Vector3 headDir, bool bforceSync, float elapsedTime)
		{
			System.TimeSpan ts = new System.TimeSpan (Game.Instance ().GetServerTime().Ticks);
			
			bool send = false;
			
			// The prediction moves last frame's estimate forward by the last sent velocity.
			// currentPosition removes this frame's own motion. E.g. last velocity (4,0,0) with
			// elapsedTime 0.02 predicts 0.08 further along x; the caller passes 0 while turning,
			// so then both terms vanish.
			Vector3 predicatedPosition = oldPosition + lastSynchronizeInfo.velocity.normalized * lastSynchronizeInfo.velocity.magnitude * elapsedTime;
			Vector3 currentPosition = transformPlayer.position - velocity.normalized * velocity.magnitude * elapsedTime;
			float distance = Vector3.Distance (currentPosition, predicatedPosition);
			// Drift beyond 0.05 units forces a send.
			if (distance > ForceSynchronizeHitDistanceValue) 
			{
				send = true;
			}
			if (!send) 
			{
				// When velocity changed, a turn over 20 degrees, a speed change over 1.5 or a
				// height change over 0.1 from the last sent position sends; with unchanged
				// velocity any height change over 0.001 does.
				if (velocity != lastSynchronizeInfo.velocity) 
				{
					float angle = Vector3.Angle (lastSynchronizeInfo.velocity, velocity);
					if (angle > ForceSynchronizeDirectionAngle) // 方向角约束
					{
						send = true;
					}
					
					if (!send) 
					{
						if (Mathf.Abs (lastSynchronizeInfo.velocity.magnitude - velocity.magnitude) > ForceSynchronizeVelocityValue) // 移动速度约束
						{
							send = true;
						}
					}
					
					if (!send) 
					{
						float t = Mathf.Abs (lastSynchronizeInfo.position.y - currentPosition.y);
						if (t > 0.1f)  // y坐标约束
						{
							send = true;
						}
					}
				} 
				else if (!send) 
				{
					float t = Mathf.Abs (lastSynchronizeInfo.position.y - currentPosition.y);
					if (t > 0.001f) 	// y坐标约束
					{
						send = true;
					}
				}
			}
			
			if(!send)
			{
				// A head direction more than 10 degrees from the last sent one sends.
				if(Vector3.Angle(headDir, lastSynchronizeInfo.direction) > 10f)	// v角度约束
				{
					send = true;
				}
			}
			
			if (!send) 	// 定时约束
			{
				if (ts.TotalMilliseconds - lastSynchronizeInfo.time > ForceSynchronizeTime) 
				{
					send = true;
				}
			}
			
			// && binds tighter than ||, so bForceSynchronize sends regardless of the minimum
			// interval, while a chosen send 150 ms after the last one is skipped.
			if (send && ts.TotalMilliseconds - lastSynchronizeInfo.time >= MinSynchronizeTime || bForceSynchronize) 
			{
				lastSynchronizeInfo.position = currentPosition;
				lastSynchronizeInfo.velocity = velocity;
				lastSynchronizeInfo.time = (ulong)ts.TotalMilliseconds;
				lastSynchronizeInfo.direction = headDir;
				
				RequestSynchronize (lastSynchronizeInfo);
			}
			
			// oldPosition is updated on every call, sent or not, so the next prediction starts
			// from this frame.
			oldPosition = currentPosition;
		}

		// 向服务器发送自己玩家的状态信息
        public void RequestSynchronize(PlayerSynchronizeInfo info)
        {
			// roleName stays unset when there is no chief player info.
			RoleSyncInfo syncInfo = new RoleSyncInfo();
			if(Game.Instance().CharacterManager.ChiefPlayerInfo != null)
			{
				syncInfo.roleName = Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName;
			}
			syncInfo.pos = info.position;
			syncInfo.moveDir = info.velocity;
			syncInfo.moveSpeed = info.velocity.magnitude;
			syncInfo.faceDir = info.direction;
			syncInfo.timestamp = (long)info.time;
			Game.Instance().SyncPlayerMove(syncInfo);
        }
    }
}
