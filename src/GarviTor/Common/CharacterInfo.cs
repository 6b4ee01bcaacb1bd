/*
 * Holds one character's appearance, placement, scene and display data as public fields. The
 * constructor resets everything through Clear to empty strings, zeros and NpcShow_Dummy.
 * UpdateClothes changes one ID chosen by a category number. CopyTo overwrites every field of
 * another instance with this one's values. Any new field has to be added to both CopyTo and Clear,
 * or copies and resets will skip it.
 */
using System;



namespace GarviTor.Common
{
    public class CharacterInfo
    {
        public String strCharacterName;

        public UInt32 nCharacterID;
        public UInt32 nSexTypeID;

        /// <summary>
        /// The four model IDs are what UpdateClothes categories 0 to 3 write: hair, face, upper
        /// body and lower body.
        /// </summary>
        public UInt32 nFaceModelID;
        public UInt32 nUpperBodyModelID;
        public UInt32 nLowerBodyModelID;
        public UInt32 nHairModelID;

        /// <summary>
        /// nUpperClothesImageID has no UpdateClothes category, so only direct assignment or CopyTo
        /// changes it.
        /// </summary>
        public UInt32 nFaceImageID;
        public UInt32 nBodyImageID;
        public UInt32 nUpperClothesImageID;
        public UInt32 nLowerClothesImageID;
        public UInt32 nHairColorImageID;
        public UInt32 nSkinColorID;

        /// <summary>
        /// 坐标
        /// </summary>
        public float fPosX;
        public float fPosY;
        public float fPosZ;

        /// <summary>
        /// 四元
        /// </summary>
        public float fRotateX;
        /// <summary>
        /// Together with fRotateX, these are a quaternion's x, y, z and w components. Clear sets
        /// all four to zero.
        /// </summary>
        public float fRotateY;
        public float fRotateZ;
        public float fRotateW;

        /// <summary>
        /// 场景信息
        /// </summary>
        public UInt32 nSceneID;             //场景编号
        public String strScenePossession;    //场景是属于自己还是他人
        /// <summary>
        /// bResetPos is false after Clear and is carried over unchanged by CopyTo.
        /// </summary>
        public bool bResetPos;            //是否恢复默认位置

        /// <summary>
        /// 配音文件夹url
        /// </summary>
        public String strVoiceUrl;

        public String strIcon;
        public String strImageUrl;

        public String strPlayerState;
        public String strTitle;

        /// <summary>
        /// Clear starts this at NpcShow_Dummy rather than at the enum's zero value.
        /// </summary>
        public NpcShow nShowState;

        public CharacterInfo()
        {
            Clear();
        }

        /// <summary>
        /// Routes one clothing or appearance ID into the field chosen by the category number. For
        /// example, UpdateClothes(7, 12) sets nHairColorImageID to 12 and leaves every other field
        /// alone. Category 6 and any category above 9 are accepted without error and change
        /// nothing.
        /// </summary>
        public void UpdateClothes(UInt32 uCategoryID, UInt32 uClothesID)
        {
            switch (uCategoryID)
            {
                case 0:	//发型
                    nHairModelID = uClothesID;
                    break;
                case 1:	//面饰
                    nFaceModelID = uClothesID;
                    break;
                case 2:	//上装
                    nUpperBodyModelID = uClothesID;
                    break;
                case 3:	//下装
                    nLowerBodyModelID = uClothesID;
                    break;
                case 4:	//下装图片
                    nLowerClothesImageID = uClothesID;
                    break;
                case 5:	//肤色
                    nSkinColorID = uClothesID;
                    break;
                // Category 6 is accepted but stores nothing, so a caller sending it sees no
                // change.
                case 6:	//眼睛纹理---未用
                    break;
                case 7:	//发色
                    nHairColorImageID = uClothesID;
                    break;
                case 8:	//身体纹理
                    nBodyImageID = uClothesID;
                    break;
                case 9:	//脸上纹理
                    nFaceImageID = uClothesID;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Assigns all 29 fields of this instance onto info, replacing what info held. Strings are
        /// shared by reference, which is harmless because .NET strings are immutable. A null info
        /// throws NullReferenceException at the first assignment.
        /// </summary>
        public void CopyTo(CharacterInfo info)
        {
            info.strCharacterName = this.strCharacterName;
            info.nCharacterID = this.nCharacterID;
            info.nSexTypeID = this.nSexTypeID;
            info.nFaceModelID = this.nFaceModelID;
            info.nUpperBodyModelID = this.nUpperBodyModelID;
            info.nLowerBodyModelID = this.nLowerBodyModelID;
            info.nHairModelID = this.nHairModelID;
            info.nFaceImageID = this.nFaceImageID;
            info.nBodyImageID = this.nBodyImageID;
            info.nUpperClothesImageID = this.nUpperClothesImageID;
            info.nLowerClothesImageID = this.nLowerClothesImageID;
            info.nHairColorImageID = this.nHairColorImageID;
            info.nSkinColorID = this.nSkinColorID;
            info.fPosX = this.fPosX;
            info.fPosY = this.fPosY;
            info.fPosZ = this.fPosZ;
            info.fRotateX = this.fRotateX;
            info.fRotateY = this.fRotateY;
            info.fRotateZ = this.fRotateZ;
            info.fRotateW = this.fRotateW;

            info.nSceneID = this.nSceneID;
            info.strScenePossession = this.strScenePossession;
            info.bResetPos = this.bResetPos;

            info.strVoiceUrl = this.strVoiceUrl;
            info.strIcon = this.strIcon;
            info.strImageUrl = this.strImageUrl;

            info.strPlayerState = this.strPlayerState;
            info.strTitle = this.strTitle;

            info.nShowState = this.nShowState;
        }

        /// <summary>
        /// Private and called only from the constructor, so callers outside the class cannot reset
        /// an existing instance.
        /// </summary>
        void Clear()
        {
            strCharacterName = String.Empty;
            strVoiceUrl = String.Empty;
            strIcon = String.Empty;
            strImageUrl = String.Empty;

            strPlayerState = String.Empty;
            strTitle = String.Empty;

            nCharacterID = 0;
            nSexTypeID = 0;

            nFaceModelID = 0;
            nUpperBodyModelID = 0;
            nLowerBodyModelID = 0;
            nHairModelID = 0;

            nFaceImageID = 0;
            nBodyImageID = 0;
            nUpperClothesImageID = 0;
            nLowerClothesImageID = 0;
            nHairColorImageID = 0;
            nSkinColorID = 0;

            fPosX = 0.0f;
            fPosY = 0.0f;
            fPosZ = 0.0f;

            fRotateX = 0.0f;
            fRotateY = 0.0f;
            fRotateZ = 0.0f;
            fRotateW = 0.0f;

            nSceneID = 0;
            strScenePossession = String.Empty;
            bResetPos = false;

            nShowState = NpcShow.NpcShow_Dummy;

        }
    }
}
