/*
 * Swaps the mesh on LinkBnObj to show a button's state as a ray-selection target gains focus,
 * loses focus and is confirmed with the OK key. EnableEvent and DisableEvent set isSelect and show
 * or hide the cursor. OnKeyOkKeyRelease runs BnEvent and starts a short press timer. Update then
 * picks a mesh index each frame from isSelect, isPressed and isLight.
 */
using UnityEngine;
using GarviTor.Manager;

public class LHJMouseOn : RayRecrive
{
    public GameObject LinkBnObj; //需要改变的按钮
    public Mesh[] BnMesh; //3个Mesh,0是普通，1是高亮(按下时的造型)，2是按下
    public EventDelegate BnEvent;

    /// <summary>
    /// isPressed and BnDownTick run the press animation together: OnBnEvent or OnBnAni sets them,
    /// and Update clears them after 0.1 s of unscaled time.
    /// </summary>
    bool isPressed = false;
    bool isSelect = false;
    public bool isBnDown = false;
    public bool isLight = false;

    float BnDownTick = 0.0f;

    public void SetBnMesh(int fN)
    {
        // A missing LinkBnObj and an index at or past BnMesh.Length are both ignored, so the
        // current mesh stays.
        if ((LinkBnObj != null) && (fN < BnMesh.Length))
        {
            LinkBnObj.GetComponent<MeshFilter>().mesh = BnMesh[fN];
        }
    }

    void OnMouseUp()
    {
    }

    void OnBnEvent()
    {
        BnDownTick = 0.0f;
        isPressed = true;
        BnEvent.Execute();
    }


    protected override void EnableEvent(Transform sender)
    {
        // Returning early when isActivity is already set stops repeated focus events from showing
        // the cursor again; DisableEvent mirrors this.
        if (isActivity)
            return;
        base.EnableEvent(sender);

        GarviTor.RayCast.ShowCursor();

        isSelect = true;
    }

    protected override void DisableEvent()
    {
        if (!isActivity)
            return;
        base.DisableEvent();

        GarviTor.RayCast.HideCursor();

        isSelect = false;
    }
    public override void OnKeyOkKeyRelease()
    {
        base.OnKeyOkKeyRelease();
        if (isActivity)
        {
            OnBnEvent();

            // Clearing isSelect lets Update leave the selected mesh and play the press animation.
            this.isSelect = false;
        }
    }

    public void OnBnAni()
    {
        BnDownTick = 0.0f;
        isPressed = true;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
        // While selected, mesh 2 shows. Otherwise a press shows mesh 1 until the tick passes 0.1
        // s, about seven frames at 60 fps. On the frame the press ends, mesh 2 shows if isLight is
        // off and mesh 0 if it is on. From then on the idle branch shows 2 when isLight is set and
        // 0 otherwise.
        if (!isSelect)
        {
            if (isPressed)
            {
                SetBnMesh(1);
                BnDownTick += Time.unscaledDeltaTime;
                if (BnDownTick > 0.1f)
                {
                    isPressed = false;
                    BnDownTick = 0.0f;
                    if (!isLight)
                    {
                        SetBnMesh(2);
                    }
                    else
                    {
                        SetBnMesh(0);
                    }
                }
            }
            else
            {
                if (isLight)
                {
                    SetBnMesh(2);
                }
                else
                {
                    SetBnMesh(0);
                }
            }
        }
        else
        {
            SetBnMesh(2);
        }
    }
}
