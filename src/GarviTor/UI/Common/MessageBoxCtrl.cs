using UnityEngine;
using UnityEngine.UI;
using GarviTor;

namespace GarviTor.UI.Common
{
    //定义处理点击事件的函数类型
    public delegate void OnMessageBoxOK(int param1, int param2);
    //定义处理取消事件的函数类型
    public delegate void OnMessageBoxCancel();
}
