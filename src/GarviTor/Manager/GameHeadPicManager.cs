/*
 * Supplies the fixed list of 25 head picture names, icon_wanjiatouxiang_001 through _025 in
 * ascending order, which Game.Initialize loads as textures.
 */
using UnityEngine;

namespace GarviTor.Manager
{
	public class GameHeadPicManager
	{
		/// <summary>
		/// Entries are Resources file names that become paths once Game prefixes the
		/// Texture/HeadPic folder.
		/// </summary>
		public System.Collections.Generic.List<string> listHeadPic = new System.Collections.Generic.List<string> ();

		/// <summary>
		/// Appends without clearing, so a second call would add all 25 names again after the first
		/// set.
		/// </summary>
		public void InitHead ()
		{
			string str = "icon_wanjiatouxiang_001";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_002";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_003";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_004";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_005";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_006";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_007";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_008";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_009";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_010";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_011";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_012";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_013";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_014";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_015";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_016";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_017";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_018";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_019";
			listHeadPic.Add(str);

			str = "icon_wanjiatouxiang_020";
			listHeadPic.Add(str);
			str = "icon_wanjiatouxiang_021";
			listHeadPic.Add (str);
			str = "icon_wanjiatouxiang_022";
			listHeadPic.Add (str);
			str = "icon_wanjiatouxiang_023";
			listHeadPic.Add (str);
			str = "icon_wanjiatouxiang_024";
			listHeadPic.Add (str);
			str = "icon_wanjiatouxiang_025";
			listHeadPic.Add (str);
		}
	}
}
