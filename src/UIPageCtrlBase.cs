// 基类主要为了布局换页功能
public class UIPageCtrlBase : UnityEngine.MonoBehaviour 
{
    #region public method

    // 下一页
    public virtual bool NextPage(int index)
    {
        // In the base class this always reports that no page turn happened.
        return false;
    }

    // 上一页
    public virtual bool PreviousPage()
    {
        return false;
    }

    #endregion
}
