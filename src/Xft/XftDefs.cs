using UnityEngine;
namespace Xft
{
    //playerType
    public enum RENDER_TYPE
    {
        /// <summary>
        /// Sprite is zero, so an unset render type reads as Sprite.
        /// </summary>
        Sprite = 0, //粒子类型
        RibbonTrail,    //拖尾类型
        Cone,           //圆锥类型
        CustomMesh,     //自定义图形类型
    }
    //粒子类发射类型
    public enum EMITTYPE
    {
        POINT = 0, //点发射
        BOX, //方框发射
        SPHERE, //球发射
        CIRCLE, //圆周发射
        LINE, //直线发射
        Mesh, //网格模型发射
    }
    //顶点信息
    public enum ORIPOINT
    {
        CENTER = 0, //顶点在中心，默认
        /// <summary>
        /// Values are pinned from 0 to 8. Reordering these lines does not change settings already
        /// saved as integers.
        /// </summary>
        LEFT_UP = 1, //左上
        LEFT_BOTTOM = 2,  //左下
        RIGHT_BOTTOM = 3, //右下
        RIGHT_UP = 4, //右上
        BOTTOM_CENTER = 5,// 底部中心
        TOP_CENTER = 6, //顶部中心
        LEFT_CENTER = 7, //左侧中心
        RIGHT_CENTER = 8, //右侧中心
    };

    public enum MESHEMIT_TYPE
    {
        ByVertex,
        ByTriangle,
    };
    //EFFECT INFO TYPE
    public enum STYPE
    {
        BILLBOARD = 0,      //始终面向主相机
        BILLBOARD_SELF,     //只有自身旋转了才会改变朝向
        XZ,         //面向XZ
        BILLBOARD_Y,    //始终面向主相机，但是Y轴向量不变
    };
    //-----------------------------
    //radius
    public enum RSTYPE
    {
		/// <summary>
		/// NONE is zero, so a fresh radius field reads as NONE.
		/// </summary>
		NONE = 0,
		SIMPLE,                     //简单数值
		CURVE,                      //自定义曲线
		CURVE01,                    //(0->1) 动态范围插值曲线
		RANDOM,                     //随机数值
    };
    //area
    public enum STRETCH_TYPE
    {
		Vertical,               //纵向拉伸
		Horizontal,             //横向拉伸
    };
    //color
    public enum COLOR_CHANGE_TYPE
    {
        /// <summary>
        /// Constant is pinned to zero, and Gradient and Random follow as 1 and 2.
        /// </summary>
        Constant = 0,                                        //固定颜色
		Gradient,                           //颜色渐变
		Random,                             //随机颜色
    };
    //gradual mode
    public enum COLOR_GRADUAL_TYPE
    {
		CLAMP,                          //颜色固定为最后一个
		LOOP,                           //每次循环都从头开始
		REVERSE,                        //往返模式
		CURVE,                          //曲线变化
    };
    //scale
	public enum MAGTYPE
	{
		Fixed,                                  //固定数据
		Curve,                                  //曲线数据
	};
    //emitdirection
    //发射方向类型，使用方向类型的会代替原始的Direction参数
    public enum DIRECTION_TYPE
    {
		Planar = 0,                                                         //平面发射类型
		Cone,                                                               //锥形发射类型
		Sphere,                                                             //球形发射类型
		Cylindrical,                                                        //柱体发射类型
    };

    //particle affector
    public enum AFFECTORTYPE
    {
		/// <summary>
		/// Numbers are pinned from 0 to 11. A new affector needs an unused number, or saved effects
		/// load as a different affector.
		/// </summary>
		RotateAffector = 0, //旋转模块
		UVAffector = 1, //UV动画模块
		UVRotAffector = 2, //UV旋转模块
		ScaleAffector = 3, //缩放模块
		ColorAffector = 4, //颜色模块
		GravityAffector = 5, //重力模块
		BombAffector = 6, //爆炸力模块
		AirFieldAffector = 7, //气流力模块
		JetAffector = 8, //射流力
		VortexAffector = 9, //漩涡力
		TurbulenceAffector = 10, //干扰力
		DragAffector = 11,   //阻力
    }
    //particle extend data
    public enum UVTYPE
    {
		None = 0, //固定死
		TextureSheetAnimation = 1, //精灵纹理切换
		Scroll = 2, //纹理滚动
    }
    //extra
    public enum WRAP_TYPE
    {
		CLAMP,                      //播放一遍
		LOOP,                       //循环播放
		REVERSE,                    //往返播放
    };
    public enum BOMBTYPE
    {
		Planar,     //平面爆炸
		Spherical,  //球形爆炸
		Cylindrical, //圆柱体爆炸
    }
    public enum BOMBDECAYTYPE
    {
		None,  //无衰减
		Linear, //线性衰减
		Exponential, //指数衰减
    }
    public enum DRAG_TYPE
    {
        Linear,     //线性阻力
        Quadratic,   //非线性阻力
    }
    //Gravity affector
    public enum GAFTTYPE
    {
        /// <summary>
        /// Planar is 0 and Spherical is 1, pinned so saved values keep their meaning.
        /// </summary>
        Planar=0,     //平行引力
        Spherical=1,  //位点引力
    }
    public enum COLLITION_TYPE
    {
        Sphere,
        CollisionLayer,
        Plane,
    }
    //自定义数组
    [System.Serializable]
    public struct EanFrame
    {
        /// <summary>
        /// Every field is a ushort, so frame positions and sizes range from 0 to 65535 and cannot
        /// be negative.
        /// </summary>
        public ushort X; //x方向开始位置
        public ushort Y; //y方向开始位置
        public ushort Width; //宽度
        public ushort Height; //高度
    }
    public enum EEmitWay   
    {
        /// <summary>
        /// ByRate is zero, so an unset emit way reads as ByRate.
        /// </summary>
        ByRate,
        ByDistance,
        ByCurve,
    }
}
