/*
 * Serializes a RoleSyncInfo as thirteen values: role name, position, move direction, move speed,
 * facing direction, timestamp and sync type. The packet owns one RoleSyncInfo, which Clear resets
 * in place, OnRead fills and OnWrite emits. The Info property hands out that instance or replaces
 * it.
 */
using UnityEngine;
using GarviTor.Common;
namespace GarviTor.Net
{
	public class NetPacket_SyncCharacter_MoveInfo : NetPacket
	{
		public NetPacket_SyncCharacter_MoveInfo( ushort id )
			:base( id )
		{
			Clear();
		}
		
		public NetPacket_SyncCharacter_MoveInfo()
		{
			Clear();
		}

		/// <summary>
		/// Private and created at declaration, so the constructors' Clear calls already have an
		/// instance to reset.
		/// </summary>
		RoleSyncInfo syncInfo = new RoleSyncInfo();

		public void Clear()
		{
			syncInfo.Clear();
		}

		public override bool OnRead( SerialStream stream )
		{
			stream.value_serial( ref syncInfo.roleName, false);
			// Each vector goes as its x, y and z components one by one rather than as a single
			// value.
			stream.value_serial( ref syncInfo.pos.x, false);
			stream.value_serial( ref syncInfo.pos.y, false);
			stream.value_serial( ref syncInfo.pos.z, false);
			stream.value_serial( ref syncInfo.moveDir.x, false);
			stream.value_serial( ref syncInfo.moveDir.y, false);
			stream.value_serial( ref syncInfo.moveDir.z, false);
			stream.value_serial( ref syncInfo.moveSpeed, false);
			stream.value_serial( ref syncInfo.faceDir.x, false);
			stream.value_serial( ref syncInfo.faceDir.y, false);
			stream.value_serial( ref syncInfo.faceDir.z, false);
			stream.value_serial( ref syncInfo.timestamp, false);
			stream.value_serial( ref syncInfo.uSyncType, false);
			return true;
		}
		
		public override bool OnWrite( SerialStream stream )
		{
			stream.value_serial( ref syncInfo.roleName, true);
			stream.value_serial( ref syncInfo.pos.x, true);
			stream.value_serial( ref syncInfo.pos.y, true);
			stream.value_serial( ref syncInfo.pos.z, true);
			stream.value_serial( ref syncInfo.moveDir.x, true);
			stream.value_serial( ref syncInfo.moveDir.y, true);
			stream.value_serial( ref syncInfo.moveDir.z, true);
			stream.value_serial( ref syncInfo.moveSpeed, true);
			stream.value_serial( ref syncInfo.faceDir.x, true);
			stream.value_serial( ref syncInfo.faceDir.y, true);
			stream.value_serial( ref syncInfo.faceDir.z, true);
			stream.value_serial( ref syncInfo.timestamp, true);
			stream.value_serial( ref syncInfo.uSyncType, true);
			return true;
		}
		
		public RoleSyncInfo Info
		{
			get
			{
				return syncInfo;
			}
			
			set
			{
				// After a replacement, later Clear, OnRead and OnWrite calls act on the assigned
				// object.
				syncInfo = value;
			}
		}
	}
}
