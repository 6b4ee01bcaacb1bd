/*
 * Tracks the client's characters: a name-keyed table of scene objects, the local player's info,
 * object and balance, the dress catalogue, and queues of characters received from the network.
 * Initialize subscribes to MessageProcessor events. Load packets fill a locked queue that is
 * drained through GetDelayPlayer, objects are registered in two steps (AddCharacter_Before_Load,
 * then AddCharacter), and the sync and action handlers find their targets with GetCharacter. The
 * dress catalogue feeds material recolouring and GetDressConfigString. AddCharacter with a
 * DynamicCreateCharacterInfo starts a generated preview character and
 * UpdateCharacterDynamicCompment completes it, while RefreshNpcShowByNum switches characters
 * between model and dummy by distance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarviTor.Net;
using GarviTor.Common;
using GarviTor.UI;

namespace GarviTor.Manager
{
	public class CharacterManager
	{
		public enum AddCharacterType
		{
			ACT_AddNPC,
			ACT_AddOther,
			Unknown
		}

		/// <summary>
		/// Describes one dynamic character request. AddCharacter stores it, and
		/// UpdateCharacterDynamicCompment hands it back unchanged together with the generated
		/// object. The parameterless constructor leaves the type Unknown, changeScene false and
		/// characterInfo null.
		/// </summary>
		public class DynamicCreateCharacterInfo
		{
			public DynamicCreateCharacterInfo( )
			{
			}
			public DynamicCreateCharacterInfo( AddCharacterType type, bool bChangeScene, CharacterInfo info )
			{
				addCharacterType = type;
				changeScene = bChangeScene;
				characterInfo = info;
			}

			public AddCharacterType addCharacterType = AddCharacterType.Unknown;
			public bool changeScene = false;
			public CharacterInfo characterInfo = null;
		}
		/// <summary>
		/// Set by the first OnGetCharacterInfo call and not cleared anywhere in this class, so
		/// later character info packets do not replace chiefRoleInfo.
		/// </summary>
		private bool chiefPlayerExist = false;
		private CharacterInfo chiefRoleInfo = null;
		private CharacterInfo currentHouseHostInfo = null;

		public delegate void Delegate_CurrentHouseHostInfoChanged( CharacterInfo info );

		public event Delegate_CurrentHouseHostInfoChanged EvnOnCurrentHouseHostInfoChanged;

		public bool DynamicCharacterInit{ get; set; }

		public CharacterInfo CurrentHouseHostInfo
		{
			get{ 
				return currentHouseHostInfo;
			}
			// Every assignment raises EvnOnCurrentHouseHostInfoChanged, including assigning the
			// same value or null.
			set{ 
				currentHouseHostInfo = value;
				if( EvnOnCurrentHouseHostInfoChanged != null )
				{
					EvnOnCurrentHouseHostInfoChanged( currentHouseHostInfo );
				}
			}
		}

		public delegate void Delegate_DynamicCreateCharacterDone( GameObject createdObj, DynamicCreateCharacterInfo createInfo );
		
		public delegate void Delegate_GetDressInfoDone();
		
		public delegate void Delegate_OnAddedCharacter( string strCharacterName );
		
		public delegate void Delegate_RefreshNpcShow( CharacterInfo info , bool bShowModel );

		public static uint 		 generateShotRoleID = 0;
		public PlayerLoginInfo   PlayerInfo { get{ return playerLoginInfo; } }
		/// <summary>
		/// Scene object of the local player, set through SetChiefPlayer. CharacterAction and
		/// CharacterTalk use it instead of looking the player up in the name table.
		/// </summary>
		private GameObject		 chiefPlayer   = null;
		public  string           m_strGuidReconnectPassword = string.Empty;
		public  NetPacket_GetPlayerSelHomeInfo sHomeSetInfo = new NetPacket_GetPlayerSelHomeInfo( );
		
		private PlayerLoginInfo  playerLoginInfo = new PlayerLoginInfo( );
		private RolePropertyInfo chiefPlayerPropertyInfo = new RolePropertyInfo( );
		
		private List<CharacterDressInfo> 	arrayCharacterDressInfo = new List<CharacterDressInfo>( );
		public  List<CharacterHeadIcon> 	arrayCharacterHeadIcon = new List<CharacterHeadIcon>( );
		
		public static string       CHARACTER_MODEL_PATH        = "Prefab/";
		public static string       CHARACTER_MODEL_NAME_MALE   = "CharacterModel_Male";
		/// <summary>
		/// CharacterAction treats this exact name as the local player and also reports that
		/// player's action to the server.
		/// </summary>
		public static string       CHIEF_PLAYER_NAME           = "ChiefPlayer";
		public static string       CHARACTER_ACTION_PARAMETERS_NAME = "AnimState";
		public static string       CHARACTER_CONTROLLER_PATH   = "Character/";
		public static string       CHARACTER_CONTROLLER_FEMALE_0 = "JueSeDongZuo.controller";
		public static readonly string CHARACTER_SHADER_COLOR        = "Custom/CharacterWithAlpha";
		public static readonly string CHARACTER_SHADER_COLOR_PREVIEW = "Custom/CharacterWithAlphaForPreview";
		public static readonly string SAIDSERVANT_NAME = "SaidServant";
		public static readonly string HOST_NAME = "Host";
        public static float fNpcShowDistance = 1000.0f;
        /// <summary>
        /// RefreshNpcShowByNum compares this against each character's 1-based distance rank: only
        /// the nearest this many are promoted to the model display.
        /// </summary>
        public static float nNpcShowNum = 1000.0f;

        /**
	     * All Character Tag
        */
		public static readonly string CHIEF_PLAYER_TAG              = "Player";

		public static readonly uint INVISIBLE_LOWER_CLOTHES_ID_MALE = 101333;
		public static readonly uint INVISIBLE_LOWER_CLOTHES_ID_FEMALE = 100302;
		public static readonly uint DEFAULT_CLOTHES_ID_FEMALE_LOWER = 100301;
		public static readonly uint DEFAULT_CLOTHES_ID_MALE_LOWER = 101301;
		public static readonly uint DEFAULT_CLOTHES_ID_FEMALE_UPPER = 100201;
		public static readonly uint DEFAULT_CLOTHES_ID_MALE_UPPER = 101201;

		public static readonly string SHADER_VARIABLE_NAME_CHARACTER_ELEMENT_COLOR = "_ElementColor";
		
		/// <summary>
		/// Entries are addressed by index (0, 1, 4, 5 and 6 in this class), so reordering them
		/// changes which materials get recoloured. Entry 1 is a substring of entry 0, which
		/// ChangeCharacterElementColor has to guard against.
		/// </summary>
		public static readonly string[] ROLE_DRESS_PART_KEYWORDS = new string[]{ "_toufa", "_tou", "_shangyi", "_xiayi", "_xie", "_shenti", "_yanjing", "_toufa", "_shenti", "_yanjing"};		 
 
		/// <summary>
		/// Maps a colour part to the material-name fragments it tints: hair to entry 0, eyes to
		/// entry 6, and skin to entries 5, 4 and 1. Any other part gives an empty array, so the
		/// recolouring loop changes nothing.
		/// </summary>
		public static string[] GetCharacterElementColorDependCategoryName( RoleDressPart part )
		{
			List<string> array = new List<string>( );
			switch( part )
			{
			case RoleDressPart.RDP_HairColor:
				array.Add( ROLE_DRESS_PART_KEYWORDS[0] );
				break;
			
			case RoleDressPart.RDP_EyeColor:
				array.Add( ROLE_DRESS_PART_KEYWORDS[6] );
				break;
			
			case RoleDressPart.RDP_SkinColor:
				array.Add( ROLE_DRESS_PART_KEYWORDS[5] );
				array.Add( ROLE_DRESS_PART_KEYWORDS[4] );
				array.Add( ROLE_DRESS_PART_KEYWORDS[1] );
				break;
			default:break;	
			}
			return array.ToArray( );
		}

		/// <summary>
		/// Sets every non-null material on the object's SkinnedMeshRenderer to the preview or the
		/// normal character shader. When info is given, it then reapplies the hair colour, body and
		/// face element colours from the dress catalogue. The recolour calls sit inside the
		/// material loop, and each call walks all of the renderer's materials itself. Objects
		/// without a SkinnedMeshRenderer are left untouched.
		/// </summary>
		public static void ChangeCharacterShader( GameObject go, CharacterInfo info = null ,bool bPreviewMode = false )
		{
			SkinnedMeshRenderer smr = go.GetComponent( typeof( SkinnedMeshRenderer ) ) as SkinnedMeshRenderer;
			
			if( smr != null )
			{
				Material[] arrayMaterial = smr.materials;
				foreach( Material mat in arrayMaterial )
				{
					if( mat != null )
					{
						if( bPreviewMode )
						{
							mat.shader = Shader.Find( CHARACTER_SHADER_COLOR_PREVIEW );
						}
						else
						{
							mat.shader = Shader.Find( CHARACTER_SHADER_COLOR );
						}
						
						if( info != null )
						{
							ChangeCharacterElementColor( go, info.nHairColorImageID);
							ChangeCharacterElementColor( go, info.nBodyImageID);
							ChangeCharacterElementColor( go, info.nFaceImageID);	
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Resolves an element ID through the dress catalogue of Game.Instance's CharacterManager,
		/// which need not be this instance. It uses the entry's nPartID as the part and its
		/// strBindPart as the colour text. IDs rejected by UI_Shop_Room.IsValidClothesID, or
		/// missing from the catalogue, change nothing.
		/// </summary>
		private static void ChangeCharacterElementColor( GameObject go, uint uElementID )
		{
			if( null != go && UI_Shop_Room.IsValidClothesID( uElementID ) )
			{
				CharacterDressInfo data = Game.Instance( ).CharacterManager.GetDressData( uElementID );
				if( null != data )
				{
					ChangeCharacterElementColor( go, ( RoleDressPart )data.nPartID, data.strBindPart );
				}
			}
		}
		
		/// <summary>
		/// Tints the materials of goCharacter whose names contain the part's category fragments by
		/// setting the _ElementColor shader property. goCharacter must be non-null, because it is
		/// dereferenced outside the try block.
		/// </summary>
		public static void ChangeCharacterElementColor( GameObject goCharacter, RoleDressPart part, string strColor )
		{
			string[] arrayColor = null;
			string[] arrayCategory = null;
			bool bChangeSucceed = false;
			Color colorRes = Color.white;
						
			try
			{
				// strColor is expected as three comma-separated integers. Any other count leaves
				// bChangeSucceed false, while parse failures or a null string throw into the
				// catch, which only logs the message.
				arrayColor = strColor.Split( new char[]{ ',' } );
				if( arrayColor.Length == 3 )
				{
					colorRes.r = System.Convert.ToInt32( arrayColor[0] );
					colorRes.g = System.Convert.ToInt32( arrayColor[1] );
					colorRes.b = System.Convert.ToInt32( arrayColor[2] );
					
					// Components above 1 are treated as 0-255 values and scaled: "255,128,0"
					// becomes r 1, g about 0.502 and b 0. A component of exactly 1 stays 1, so
					// "1,1,1" gives full white, not near-black.
					colorRes.r = ( colorRes.r > 1 ) ? colorRes.r / 255 : colorRes.r;
					colorRes.g = ( colorRes.g > 1 ) ? colorRes.g / 255 : colorRes.g;
					colorRes.b = ( colorRes.b > 1 ) ? colorRes.b / 255 : colorRes.b;
					
					arrayCategory = CharacterManager.GetCharacterElementColorDependCategoryName( part );
					bChangeSucceed = true;
				}
			}
			catch( System.Exception ex )
			{
				Debug.LogError( ex.Message );
				bChangeSucceed = false;
			}
			
			if( bChangeSucceed )
			{	
				SkinnedMeshRenderer smr = goCharacter.GetComponent<SkinnedMeshRenderer>( );		
                if( smr != null )
                {
					Material[] arrayMaterials = smr.materials;
                	foreach( Material singleMaterial in arrayMaterials )
                	{
                    	if( singleMaterial != null )
                    	{
                        	foreach( string category in arrayCategory )
                        	{
                            	if( singleMaterial.name.Contains( category ) )
                            	{
									// The head fragment is contained in the hair fragment, so
									// without this check a skin-colour change would also tint hair
									// materials.
									if( category.CompareTo( ROLE_DRESS_PART_KEYWORDS[1] ) == 0 && singleMaterial.name.Contains( ROLE_DRESS_PART_KEYWORDS[0] ) )
									{
										continue;
									}
									
                                	singleMaterial.SetColor( SHADER_VARIABLE_NAME_CHARACTER_ELEMENT_COLOR, colorRes );
                                }
                            }
                        }
                    }
                }
			}
		}
		
 		public RolePropertyInfo ChiefPlayerProperty
		{
			get{ return chiefPlayerPropertyInfo;}
			set{ chiefPlayerPropertyInfo = value;}
		}

		public CharacterInfo ChiefPlayerInfo 
		{
			get{ return chiefRoleInfo;}
			set{ chiefRoleInfo = value;}
		}
		
		private bool firstGetMoney = true;
		private bool newCharacterRequested = true;

		public event Delegate_DynamicCreateCharacterDone EvnOnDynamicCreateCharacterDone;
		
		public event Delegate_OnAddedCharacter EvnOnAddedCharacter;

		public event Delegate_GetDressInfoDone EvnOnGetDressInfoDone;
		
		public event Delegate_RefreshNpcShow   EvnOnRefreshNpcShow;

		public CharacterInfo SaidServantInfo{ get; set; }

		private DynamicCreateCharacterInfo dynamicCreateCharacterInfo = new DynamicCreateCharacterInfo( );

		public void SetChiefPlayer( GameObject go )
		{
			chiefPlayer = go;
		}

		public GameObject GetChiefPlayer( )
		{
			return chiefPlayer;
		}

		public bool ChiefRoleSwitchScene{ get;set;}

		/// <summary>
		/// Requires ChiefPlayerInfo to be set, otherwise this throws. A nSexTypeID of 2 counts as
		/// male.
		/// </summary>
		public bool IsMalePlayer( )
		{
			return ChiefPlayerInfo.nSexTypeID == 2;
		}

		/// <summary>
		/// The delayed NPC table is keyed by character name and guarded by syncObject in these
		/// methods.
		/// </summary>
		public void DeleteAllDelayNPC()
		{
			lock( syncObject )
			{
				if( null != htblDelayAddNPC )
				{
					htblDelayAddNPC.Clear();
				}
			}
		}

		public void AddDelayAddNPC( CharacterInfo info )
		{
			lock( syncObject )
			{
				// A name already in the table keeps its first CharacterInfo; later entries with
				// the same name are dropped.
				if( !htblDelayAddNPC.ContainsKey( info.strCharacterName ) )
				{
					htblDelayAddNPC.Add( info.strCharacterName, info );
				}
			}
		}

		/// <summary>
		/// Returns the live table itself without taking syncObject, so holders of the reference see
		/// every later addition and clear.
		/// </summary>
		public Hashtable GetDelayNPC()
		{
			return htblDelayAddNPC;
		}

		/// <summary>
		/// The first five handlers are removed before being added, so repeated calls still leave
		/// one of each. The dress info, role property and delete NPC handlers are only added, so
		/// each further call registers them once more.
		/// </summary>
		public void Initialize( )
		{
			Game.Instance( ).MessageProcessor.EvnOnGetCharacterInfo -= new MessageProcessor.Delegate_GetCharacterInfo( OnGetCharacterInfo );
			Game.Instance( ).MessageProcessor.EvnOnGetCharacterInfo += new MessageProcessor.Delegate_GetCharacterInfo( OnGetCharacterInfo );
			Game.Instance( ).MessageProcessor.EvnOnReceiveSyncCharacterMoveAttribute -= new MessageProcessor.Delegate_ReceiveSyncCharacterMoveAttribute( OnGetSyncCharacterMoveAttribute );
			Game.Instance( ).MessageProcessor.EvnOnReceiveSyncCharacterMoveAttribute += new MessageProcessor.Delegate_ReceiveSyncCharacterMoveAttribute( OnGetSyncCharacterMoveAttribute );
			
			Game.Instance( ).MessageProcessor.EvnOnReceiveSyncCharacterMoveInfo -= new MessageProcessor.Delegate_ReceiveSyncCharacterMoveInfo( HandleEvnOnReceiveSyncCharacterMoveInfo );
			Game.Instance( ).MessageProcessor.EvnOnReceiveSyncCharacterMoveInfo += new MessageProcessor.Delegate_ReceiveSyncCharacterMoveInfo( HandleEvnOnReceiveSyncCharacterMoveInfo );
			
			Game.Instance( ).MessageProcessor.EvnOnReceiveSyncCharacterActions -= new MessageProcessor.Delegate_ReceiveSyncCharacterActions( OnGetSyncCharacterActions );
			Game.Instance( ).MessageProcessor.EvnOnReceiveSyncCharacterActions += new MessageProcessor.Delegate_ReceiveSyncCharacterActions( OnGetSyncCharacterActions );
			Game.Instance( ).MessageProcessor.EvnOnReceiveLoadNPC -= new MessageProcessor.Delegate_ReceiveLoadNPC( OnLoadNPC );
			Game.Instance( ).MessageProcessor.EvnOnReceiveLoadNPC += new MessageProcessor.Delegate_ReceiveLoadNPC( OnLoadNPC );
			Game.Instance( ).MessageProcessor.EvnOnReceiveLoadPlayer -= new MessageProcessor.Delegate_ReceiveLoadPlayerPacket( OnLoadPlayer );
			Game.Instance( ).MessageProcessor.EvnOnReceiveLoadPlayer += new MessageProcessor.Delegate_ReceiveLoadPlayerPacket( OnLoadPlayer );
			
			Game.Instance( ).MessageProcessor.EvnOnGetCheateRoleDressInfo += new MessageProcessor.Delegate_GetCreateRoleDressInfo( OnGetCreateRoleDressInfo );			
			Game.Instance( ).MessageProcessor.EvnOnReceiveRoleProperty += new MessageProcessor.Delegate_OnReceiveRoleProperty(HandleOnReceiveRoleProperty);
			
			Game.Instance( ).MessageProcessor.EvnOnDeleteNPC += new MessageProcessor.Delegate_DeleteNPC( HandleOnDeleteNPC );
			
			// Drops any characters queued before initialisation. This clear does not take the
			// queue lock that the other queue methods use.
			queueDelayPlayer.Clear( );
		}

		void HandleOnDeleteNPC( string strCharacter )
		{
		}

		public void RequestFriendList()
		{
			NetPacket_Null packet = new NetPacket_Null((ushort)NetPacketDef.SyncSocietyRequest );
			Game.Instance().SendPacket(packet);
		}
		
		/// <summary>
		/// Copies the current money and gold into the nLast fields before storing the new values,
		/// so each pair describes the latest change.
		/// </summary>
		void HandleOnReceiveRoleProperty(int nMoney, int nGold, int nFriendMoney, int nFriendGold)
		{
			this.ChiefPlayerProperty.nLastMoney = this.ChiefPlayerProperty.nMoney;
			this.ChiefPlayerProperty.nLastGold = this.ChiefPlayerProperty.nGold;
			this.ChiefPlayerProperty.nMoney = nMoney;
			this.ChiefPlayerProperty.nGold = nGold;
			
			// The first report only records the starting balance. After that, a change is shown
			// through the PlayerAppendage on the Player-tagged object, if both exist.
			if(!this.firstGetMoney)
			{	
				if (null != GameObject.FindGameObjectWithTag( "Player" ) && null != GameObject.FindGameObjectWithTag( "Player" ).GetComponent<PlayerAppendage>())
			    {	
				    // Money takes priority: if both money and gold changed, only the money change
				    // is shown. Example: money going from 100 to 150 with gold unchanged calls
				    // GetMoney(100, 150, false, nFriendMoney).
				    if(this.ChiefPlayerProperty.nLastMoney != this.ChiefPlayerProperty.nMoney)
				    {
					    GameObject.FindGameObjectWithTag( "Player" ).GetComponent<PlayerAppendage>().GetMoney(this.ChiefPlayerProperty.nLastMoney, this.ChiefPlayerProperty.nMoney, false, nFriendMoney);
				    }
				    else if(this.ChiefPlayerProperty.nLastGold != this.ChiefPlayerProperty.nGold)
				    {
					    GameObject.FindGameObjectWithTag( "Player" ).GetComponent<PlayerAppendage>().GetMoney(this.ChiefPlayerProperty.nLastGold, this.ChiefPlayerProperty.nGold, true, nFriendGold); 
				    }
			    }
			}
			
			this.firstGetMoney = false;
		}

		/// <summary>
		/// Accepts the catalogue only while it is empty, so the first received set stays and later
		/// ones are ignored, yet EvnOnGetDressInfoDone fires every time. Head icons are loaded only
		/// together with dress entries.
		/// </summary>
		public void OnGetCreateRoleDressInfo( List<CharacterDressInfo> array, List<CharacterHeadIcon> arrayHead )
		{
			if( GetDressDataSize( ) <= 0 )
			{
				ClearDressData( );
				foreach( CharacterDressInfo info in array )
				{
					if( info != null )
					{
						// Adds through Game.Instance's CharacterManager, while the emptiness check
						// above reads this object's own list.
						Game.Instance().CharacterManager.AddDressData( info );
					}
				}
				
				foreach( CharacterHeadIcon info in arrayHead )
				{
					if( info != null )
					{
						Game.Instance().CharacterManager.arrayCharacterHeadIcon.Add( info );
					}
				}
			}
			
			if( EvnOnGetDressInfoDone != null )
			{
				EvnOnGetDressInfoDone( );
			}
		}
		/// <summary>
		/// Coroutine that keeps yielding until CharacterGenerator.ReadyToUse is true, then sets
		/// DynamicCharacterInit.
		/// </summary>
		public IEnumerator LoadCharacterResource( )
		{
			while( !CharacterGenerator.ReadyToUse )
			{
				yield return 0;
			}
			
			DynamicCharacterInit = true;
			yield return 1;
		}	

		/// <summary>
		/// OnLoadNPC and OnLoadPlayer put received characters here, and GetDelayPlayer drains them
		/// one at a time. These methods lock on the queue object itself.
		/// </summary>
		private Queue<CharacterInfo> queueDelayPlayer = new Queue<CharacterInfo>( );

		/// <summary>
		/// Exposes the queue without the lock that the other accessors take.
		/// </summary>
		public Queue<CharacterInfo> DelayPlayer
		{
			get{ return queueDelayPlayer; }
		}

		public int GetDelayPlayerCount( )
		{
			int nRet = 0;
			lock( queueDelayPlayer )
			{
				nRet = queueDelayPlayer.Count;
			}
			return nRet;
		}
		/// <summary>
		/// Returns null when the queue is empty, so callers can poll it until nothing is left.
		/// </summary>
		public CharacterInfo GetDelayPlayer( )
		{
			CharacterInfo ret = null;
			lock( queueDelayPlayer )
			{
				if( queueDelayPlayer.Count > 0 )
				{
					ret = queueDelayPlayer.Dequeue( );
				}
			}
			return ret;
		}
	
		#region Network message handlers.
		/// <summary>
		/// Updates a character only when its object is registered and carries
		/// PlayerSynchronizeUpdate. Unknown names, and names still holding a null placeholder, are
		/// ignored.
		/// </summary>
		private void HandleEvnOnReceiveSyncCharacterMoveInfo( RoleSyncInfo info )
		{
			GameObject go = GetCharacter( info.roleName );
			if( null != go )
			{
				PlayerSynchronizeUpdate player = go.GetComponent<PlayerSynchronizeUpdate>();
				if( null != player )
				{
					player.SetSyncValue( info );
				}
			}
		}
		
		/// <summary>
		/// First step of registration: reserves the name with a null value so that the later
		/// AddCharacter call accepts the object. A name already present is left as is and is not
		/// counted again in AddNum. No lock is taken here.
		/// </summary>
		public void AddCharacter_Before_Load( string name )
		{
			if( !htblCharacters.ContainsKey( name ) )
			{
				htblCharacters[ name ] = null;
				++AddNum;
			}
		}
		
		public static int AddNum = 0;
		public static int DeleteNum = 0;

		/// <summary>
		/// Second step of registration. For a reserved name, any previous live object is destroyed
		/// and replaced. For a name never reserved, a non-null obj is destroyed and the method
		/// returns without raising EvnOnAddedCharacter, so AddCharacter_Before_Load must come
		/// first. A null obj for an unreserved name stores nothing but still raises the event.
		/// </summary>
		public void AddCharacter( string name, GameObject obj )
		{
			lock( htblCharacters )
			{
				if( htblCharacters.ContainsKey( name ) )
				{
					GameObject old = ( GameObject )htblCharacters[ name ];
				
					// Unity's boolean test is false for a null placeholder and for an object
					// already destroyed, so both are skipped.
					if( old )
					{
						MonoBehaviour.Destroy( old );
					}

					htblCharacters[ name ] = obj;
				}
				else if( !htblCharacters.ContainsKey( name ) && obj )
				{
					MonoBehaviour.Destroy( obj );
					return;
				}				
			}
			
			if (EvnOnAddedCharacter != null)
				EvnOnAddedCharacter( name );
		}
		
		/// <summary>
		/// Picks the registered character closest in direction to vDir, as seen from vPos, limited
		/// to 4 units away and 5 degrees off that direction. Example: a character at 3 units and 2
		/// degrees beats one at 2 units and 4 degrees, because the smallest angle wins, not the
		/// shortest distance. Returns null when none qualifies.
		/// </summary>
		public GameObject ProcessLineCheck( Vector3 vPos, Vector3 vDir )
		{
			IDictionaryEnumerator iEnum = htblCharacters.GetEnumerator( );
			float dis = 0.0f;
			float minAngle = 360;
			GameObject result = null;
			while( iEnum.MoveNext() )
			{
				GameObject go = iEnum.Value as GameObject;
				if( go != null )
				{
					Vector3 goPos = go.transform.position;
					
					float distance = Vector3.Distance( vPos, goPos );
					
					Vector3 v = goPos - vPos;
					dis = Vector3.Angle( vDir, v );
					if( minAngle > dis && dis <= 5 && distance <= 4 )
					{
						minAngle = dis;
						result = go;
					}
				}
			}
			return result;
		}

		public bool IsHaveUnCreateNPC()
		{
			return ( htblUnLoadedNPC.Count > 0 ? true : false );
		}
		/// <summary>
		/// Queues every non-null CharacterInfo in the table for later creation. Values must be
		/// CharacterInfo or the cast throws. Queue order follows Hashtable enumeration, which has
		/// no defined order.
		/// </summary>
		private void OnLoadNPC( System.Collections.Hashtable npc )
		{
			IDictionaryEnumerator iEnum = npc.GetEnumerator( );
			while( iEnum.MoveNext( ) )
			{
				CharacterInfo info = ( CharacterInfo )iEnum.Value;
				if( null != info )
				{
					lock( queueDelayPlayer )
					{
						queueDelayPlayer.Enqueue( info );
					}
				}
			}
		}
		
		private void OnLoadPlayer(CharacterInfo characterInfo)
		{
			if (null != characterInfo)
			{
				lock( queueDelayPlayer )
				{
					queueDelayPlayer.Enqueue( characterInfo );
				}				
			}
		}
		
		/// <summary>
		/// Only the first character info becomes the chief role info. Later calls are ignored here,
		/// though the ChiefPlayerInfo setter can still replace it.
		/// </summary>
		private void OnGetCharacterInfo( CharacterInfo info )
		{
			if( !chiefPlayerExist )
			{
				chiefPlayerExist = true;
				chiefRoleInfo = info;
			}
		}

		private void OnGetSyncCharacterMoveAttribute(string strCharacterName, Vector3 vSpeed, Quaternion vLookAtPoint, float fForwardValue, float fTurnValue, float fJumpValue, float fJumpLegValue, bool bChouch, bool bOnGround)
        {
			GameObject go = GetCharacter( strCharacterName );
			if( go != null )
			{
				SyncCharacter player = go.GetComponent<SyncCharacter>();
				if( null != player )
				{
					player.SetSyncValue( vSpeed, vLookAtPoint, fForwardValue, fTurnValue, fJumpValue, fJumpLegValue, bChouch, bOnGround );
				}
			}
		}

		/// <summary>
		/// Goes through CharacterAction, which also sends the action to the server when the name
		/// equals CHIEF_PLAYER_NAME.
		/// </summary>
		private void OnGetSyncCharacterActions( string strCharacterName, int iActionCode )
		{
			CharacterAction( strCharacterName, (ActionCode)iActionCode);
		}
		#endregion
		
		/// <summary>
		/// Also returns true for names reserved by AddCharacter_Before_Load whose object is still
		/// null.
		/// </summary>
		public bool IsExistCharacter( string strCharacterName )
		{
			if( htblCharacters.ContainsKey( strCharacterName ) )
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Returns null both for unknown names and for reserved names that have no object yet.
		/// </summary>
		public GameObject GetCharacter( string strName )
		{
			if( !htblCharacters.ContainsKey( strName ) )
			{
				return null;
			}
			
			GameObject ret = htblCharacters[ strName ] as GameObject;
			return ret;
		}
		
		/// <summary>
		/// Keeps the newest timestamp seen for each character. A first packet is accepted and
		/// recorded, and later packets are rejected only when strictly older. Example: with 100
		/// stored, 90 is rejected, 100 is accepted, and 120 is accepted and stored.
		/// </summary>
		public bool IsValidSyncPacket( long lSyncTime, string strCharacterName )
		{
			if( !htblCharacterSyncTimeTable.ContainsKey( strCharacterName ) )
			{
				htblCharacterSyncTimeTable.Add( strCharacterName, lSyncTime );
				return true;
			}
			
			if( (long)htblCharacterSyncTimeTable[ strCharacterName ] > lSyncTime )
			{
				return false;
			}
			
			htblCharacterSyncTimeTable[ strCharacterName ] = lSyncTime;
			return true;
		}
		
		/// <summary>
		/// Removing a reserved placeholder also counts toward DeleteNum. An unknown name only logs.
		/// </summary>
		public void DeleteCharacter( string strCharacterName )
		{
			lock( htblCharacters )
			{
				if( htblCharacters.ContainsKey( strCharacterName ) )
				{
					GameObject go = htblCharacters[ strCharacterName ] as GameObject;
				
					if( go != null )
					{
						MonoBehaviour.Destroy( go );
					}
				
					htblCharacters.Remove( strCharacterName );
					++DeleteNum;
				}
				else
				{
					UnityEngine.Debug.Log( "cann't find Character " + strCharacterName + " failed!" );
				}
			}
		}
		
		/// <summary>
		/// Destroys and forgets every registered object. It does not change DeleteNum and takes no
		/// lock.
		/// </summary>
		public void DeleteAllCharacter( )
		{
			IDictionaryEnumerator iEnum = htblCharacters.GetEnumerator( );
			while( iEnum.MoveNext() )
			{
				GameObject go = iEnum.Value as GameObject;
				if( go != null )
				{
					MonoBehaviour.Destroy( go );
				}
			}
			htblCharacters.Clear( );
		}
		
		public void RequestMakeFriend( string strTargetName )
		{
			NetPacket_String packet = new NetPacket_String( (ushort)NetPacketDef.SocietyAddFriend );
			packet.strValue = strTargetName;
			Game.Instance().SendPacket(packet);
		}

		/// <summary>
		/// Forgets the generated preview object without destroying it. Any build after the first
		/// then passes null to the generator as the object to reuse.
		/// </summary>
		public void ResetDynamicCharacter()
		{
			gameObjectCharacterDynamic = null;
		}

		/// <summary>
		/// Completes a build started by AddCharacter(string, DynamicCreateCharacterInfo). It
		/// returns early until the generator's config is ready, then clears the flag so each
		/// request builds only once.
		/// </summary>
		public void UpdateCharacterDynamicCompment( )
		{
			if( updateCharacterCompomentEnable && generator != null )
			{
				if( !generator.ConfigReady )
				{
					return;
				}

				updateCharacterCompomentEnable = false;
				// newCharacterRequested is true only until the first build. The first request
				// therefore destroys the old object and generates a new one, and later requests
				// regenerate into the existing object.
				if( newCharacterRequested )
				{
					MonoBehaviour.Destroy( gameObjectCharacterDynamic );
					gameObjectCharacterDynamic = generator.Generate();
					newCharacterRequested = false;
					gameObjectCharacterDynamic.GetComponent<Animation>().Play( "idle1" );
					gameObjectCharacterDynamic.GetComponent<Animation>()["idle1"].wrapMode = WrapMode.Loop;
				}
				else
				{
					gameObjectCharacterDynamic = generator.Generate( gameObjectCharacterDynamic, true );
					gameObjectCharacterDynamic.GetComponent<Animation>().Play( "idle1" );
					gameObjectCharacterDynamic.GetComponent<Animation>()["idle1"].wrapMode = WrapMode.Loop;
				}

				// Listeners receive the createInfo of the most recent request, because
				// AddCharacter overwrites it.
				if( EvnOnDynamicCreateCharacterDone != null )
				{
					EvnOnDynamicCreateCharacterDone( gameObjectCharacterDynamic, dynamicCreateCharacterInfo );
				}
			}
		}

		/// <summary>
		/// Starts a new preview build with a random "Female" config. The name is only used for the
		/// existence check and is not registered in the character table. A second call before the
		/// build completes replaces both the generator and createInfo.
		/// </summary>
		public void AddCharacter ( string strCharacterName, DynamicCreateCharacterInfo createInfo )
		{
			if( IsExistCharacter( strCharacterName ) )
			{
				return; 
			}

			generator = CharacterGenerator.CreateWithRandomConfig( "Female" );
			dynamicCreateCharacterInfo = createInfo;
			updateCharacterCompomentEnable = true;
		}


		/// <summary>
		/// Sets the animator's AnimState integer to the action code. The local player is selected
		/// by CHIEF_PLAYER_NAME, not by its character name. Only that player reports the action to
		/// the server, and only when its object is set.
		/// </summary>
		public void CharacterAction( string strCharacterName, ActionCode code )
		{
			GameObject go = null;
			bool bChiefPlayer = false;
			if( strCharacterName.CompareTo( CHIEF_PLAYER_NAME ) == 0 )
			{
				go = chiefPlayer;
				bChiefPlayer = true;
			}
			else
			{
				go = GetCharacter( strCharacterName );
			}
			
			if( go != null )
			{
				Animator animator = go.GetComponent<Animator>();
				if( animator != null )
				{
					animator.SetInteger( CHARACTER_ACTION_PARAMETERS_NAME, (int)code );
				}
				
				if( bChiefPlayer )
				{
					SendActionToServer( (int)code );
				}
			}
		}

		public void RandomTalkAction( Animator animator )
		{
			// Integer Range excludes its upper bound, so rand_num is 1 or 2 and the talk code is
			// 15 or 16.
			int rand_num = UnityEngine.Random.Range( 1, 3 );
			int code = ( 14 + rand_num );
			if( animator != null )
			{
				animator.SetInteger( CHARACTER_ACTION_PARAMETERS_NAME, code );
			}
		}

		/// <summary>
		/// Looks the name up in the character table first, then falls back to the local player when
		/// the name matches chiefRoleInfo's character name. Unlike CharacterAction, it sends
		/// nothing to the server.
		/// </summary>
		public void CharacterTalk( string strCharacterName )
		{
			GameObject go = null;
			go = GetCharacter( strCharacterName );

			if( go == null &&
				chiefRoleInfo != null &&
			    chiefRoleInfo.strCharacterName.CompareTo( strCharacterName ) == 0 )
			{
				go = chiefPlayer;
			}

			if( go != null )
			{
				Animator animator = go.GetComponent< Animator >( );
				if( animator != null )
				{
					RandomTalkAction( animator );
				}
			}
		}
		
		public void SendActionToServer( int iActionCode )
		{
			// Only nValue is filled; the packet's string part is left at its default.
			NetPacket_IntString packet = new NetPacket_IntString( (ushort)NetPacketDef.SynCharacterAction );
			packet.nValue = iActionCode;
			Game.Instance().SendPacket(packet);
		}
		
		/// <summary>
		/// Also clears the head icons, which OnGetCreateRoleDressInfo loads together with the dress
		/// data.
		/// </summary>
		public void ClearDressData( )
		{
			arrayCharacterDressInfo.Clear( );
			arrayCharacterHeadIcon.Clear( );
		}
		
		public void AddDressData( CharacterDressInfo info )
		{
			arrayCharacterDressInfo.Add( info );
		}
		
		/// <summary>
		/// Linear search that returns the first entry with a matching dress ID, or null.
		/// </summary>
		public CharacterDressInfo GetDressData( uint nDressID )
		{
			foreach( CharacterDressInfo info in arrayCharacterDressInfo )
			{
				if( info != null && info.nDressID == nDressID )
				{
					return info;
				}	
			}
			return null;
		}
		
		public int GetDressDataSize( )
		{
			return arrayCharacterDressInfo.Count;
		}
		
		/// <summary>
		/// Builds a pipe-separated config from the hair entry: its character name, then
		/// category|element pairs for hair, face, upper body, lower body, lower clothes image and
		/// skin colour. Parts whose IDs are not in the catalogue are left out, so pair positions
		/// shift. Example: with only hair (A, hair, h1) and face (face, f1) found, the result is
		/// "A|hair|h1|face|f1". Without a hair entry the result is empty.
		/// </summary>
		public string GetDressConfigString( CharacterInfo info )
		{
			if( info == null )
			{
				return string.Empty;
			}
			
			string strRet = string.Empty;
			CharacterDressInfo data = GetDressData( info.nHairModelID );
			if( data != null )
			{
				strRet += data.strCharacterName + '|';
				strRet += data.strCategoryName + '|' + data.strElementName;
				
				data = GetDressData( info.nFaceModelID);
				if( data != null )
				{
					strRet += '|' + data.strCategoryName + '|' + data.strElementName;
				}
				
				data = GetDressData( info.nUpperBodyModelID );
				if( data != null )
				{
					strRet += '|' + data.strCategoryName + '|' + data.strElementName;
				}
				
				data = GetDressData( info.nLowerBodyModelID );
				if( data != null )
				{
					strRet += '|' + data.strCategoryName + '|' + data.strElementName;
				}
				
				data = GetDressData( info.nLowerClothesImageID );
				if( data != null )
				{
					strRet += '|' + data.strCategoryName + '|' + data.strElementName;
				}
				
				data = GetDressData( info.nSkinColorID );
				if( data != null )
				{
					strRet += '|' + data.strCategoryName + '|' + data.strElementName;
				}
				
				// For the two character names checked by prefix, a fixed eye element is appended.
				// Other names get no eye pair.
				if( strRet.StartsWith( "jszjgirl001" ) )
				{
					strRet += '|' + "yanjing" + '|' + "jszjgirl001_yanjing-000";
				}
				else if( strRet.StartsWith( "jszjman001" ) )
				{
					strRet += '|' + "yanjing" + '|' + "jszjman001_yanjing-000";
				}
			}
			else
			{
				Debug.Log( info.strCharacterName + " " + info.nHairModelID + " is invalid!" );
			}
			
			return strRet;			
		}
				
		/// <summary>
		/// Requires ChiefPlayerInfo to be set.
		/// </summary>
		public void EnterSelfScene()
		{
			ChiefPlayerInfo.strScenePossession = ChiefPlayerInfo.strCharacterName;
		}

		public static bool IsInShowDummyDistance( Vector3 pos )
		{
			return false;
		}
		
		/// <summary>
		/// Measures distance from the Player-tagged object, and returns 1000 when no such object
		/// exists.
		/// </summary>
		public float GetDistance( Vector3 pos )
		{
			GameObject playerObject = GameObject.FindGameObjectWithTag( "Player" );
			if( playerObject == null )
				return 1000;
			Transform player = playerObject.transform;
			if( player == null )
				return 1000;
			Vector3 playerPos = player.transform.position;
			float distance = Vector3.Distance( playerPos, pos );
			return distance;
		}
		
		/// <summary>
		/// Comparison for List.Sort that orders by ascending NpcShowState.distance. Objects without
		/// that component compare as equal to everything.
		/// </summary>
		public static int SortByDistance( GameObject a, GameObject b )
		{
			if( a.GetComponent<NpcShowState>() && b.GetComponent<NpcShowState>( ) )
			{
				if( a.GetComponent<NpcShowState>().distance < b.GetComponent<NpcShowState>().distance )
				{
					return -1;
				}
				else if( a.GetComponent<NpcShowState>().distance > b.GetComponent<NpcShowState>().distance )
				{
					return 1;
				}
			}
			return 0;
		}
			
		/// <summary>
		/// Ranks every registered character that has NpcShowState by its distance from the player
		/// and chooses a display for each rank. The nearest nNpcShowNum move to the model display;
		/// the rest drop to the dummy unless already at model level. Example: with nNpcShowNum 2
		/// and three characters below model level at distances 5, 10 and 20, the first two target
		/// the model and the third targets the dummy.
		/// </summary>
		public void RefreshNpcShowByNum()
		{
			List<GameObject> npcList = new List<GameObject>();
			IDictionaryEnumerator iEnum = htblCharacters.GetEnumerator();
			while( iEnum.MoveNext() )
			{
				GameObject go = iEnum.Value as GameObject;
				if( null != go && null != go.GetComponent<NpcShowState>( ) )
				{
					Vector3 pos = go.transform.position;
					go.GetComponent<NpcShowState>().distance = GetDistance( pos );
					npcList.Add( go );
				}
			}
			
			npcList.Sort( SortByDistance );
			int num = 0;
			foreach( GameObject go in npcList )
			{
				NpcShow newNpcShow;
				
				// Beyond the limit, a character already at or above model level keeps the model,
				// unless it is tagged OtherPlayer, in which case it is skipped entirely.
				if( ++num > nNpcShowNum )
				{
					if( go.GetComponent<NpcShowState>().showState < NpcShow.NpcShow_Model )
					{
						newNpcShow = NpcShow.NpcShow_Dummy;
					}
					else
					{
						if( go.tag != "OtherPlayer" )
						{
							newNpcShow = NpcShow.NpcShow_Model;
						}
						else
						{
							continue;
						}
					}
				}
				else
				{
					if( go.GetComponent<NpcShowState>().showState < NpcShow.NpcShow_Model )
					{
						newNpcShow = NpcShow.NpcShow_Model;
					}
					else
					{
						// Within the limit, OtherPlayer characters and characters already loading
						// to the model are left alone.
						if( go.tag == "OtherPlayer" || go.GetComponent<NpcShowState>().showState == NpcShow.NpcShow_Loading_To_Model )
						{
							continue;
						}
						else
						{
							newNpcShow = NpcShow.NpcShow_Model;
						}
					}
				}
				
				// Only a real change is reported. The current position is written into the info,
				// and showState becomes NpcShow_Loading_To_Dummy offset by the target's value.
				// EvnOnRefreshNpcShow is raised without a null check, so a listener must be
				// attached whenever a change happens.
				if( go.GetComponent<NpcShowState>().showState != newNpcShow )
				{
					Vector3 pos = go.transform.position;
					NpcShowState com = go.GetComponent<NpcShowState>( );
				
					com.info.bResetPos = false;
					com.info.fPosX = pos.x;
					com.info.fPosY = pos.y;
					com.info.fPosZ = pos.z;
					com.info.nShowState = newNpcShow;
					com.showState = NpcShow.NpcShow_Loading_To_Dummy + ( int )newNpcShow;
				
					EvnOnRefreshNpcShow( com.info, newNpcShow == NpcShow.NpcShow_Model );
				}
			}
		}
			
		/// <summary>
		/// Maps a character name to its GameObject, or to null while the name is only reserved.
		/// AddCharacter and DeleteCharacter lock it; the other readers do not.
		/// </summary>
		private Hashtable htblCharacters = new Hashtable( );
		/// <summary>
		/// Holds the newest sync timestamp per character, as a long, for IsValidSyncPacket.
		/// </summary>
		private Hashtable htblCharacterSyncTimeTable = new Hashtable( );
		private Hashtable htblUnLoadedNPC = new Hashtable( );
		public  OCCharacterSelfInfo selfCharacterInfo      = new OCCharacterSelfInfo( );
		public  OCCharacterSelfInfo otherselfCharacterInfo = new OCCharacterSelfInfo( );
		private Hashtable htblDelayAddNPC = new Hashtable( );
		/// <summary>
		/// Lock object for htblDelayAddNPC.
		/// </summary>
		public  object syncObject = new object( );
			
		/// <summary>
		/// Set by AddCharacter(string, DynamicCreateCharacterInfo), and cleared once
		/// UpdateCharacterDynamicCompment has built from generator.
		/// </summary>
		private bool updateCharacterCompomentEnable = false;
		private GameObject gameObjectCharacterDynamic = null;
		private CharacterGenerator generator = null;
	
	}
}
