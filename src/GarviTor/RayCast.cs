/*
 * Casts a ray along this object's forward axis and tracks the last transform it hit. When the hit
 * changes it calls OnRayLeave and OnRayReceive on RayRecrive components and raises the static
 * leave and enter events. The shared static lengh holds the distance to the current hit, or 99999
 * for none, and RayRecrive.Update reads it every frame. The cursor is visible while
 * showCursorCount is above zero, so every ShowCursor needs a matching HideCursor. Casting only
 * happens in GameState.None: every frame while the cursor is shown, otherwise once myTime exceeds
 * rateTime.
 */
using UnityEngine;
namespace GarviTor
{
    public class RayCast:MonoBehaviour
    {
        /// <summary>
        /// Static and rebuilt on each cast, so it holds the most recent ray of any instance.
        /// </summary>
        public static Ray ray;
        //射线的长度
        public static float lengh = 99999f;

        /// <summary>
        /// The int converts to a layer bit mask, so 11 selects layers 0, 1 and 3 rather than layer
        /// 11; a value set in the inspector replaces it.
        /// </summary>
        public LayerMask mask = 11;
        //射线光标
        public GameObject cursor;
        //指针光标的动画
        public Animator cursor_Animator;
        //光标距离眼睛的距离
        public float cursorLengh = 5f;
        public float scaleValue = 0.02f;

        private float rateTime = 0.02f;
        private RaycastHit hit;
        private Transform lastHit;

        //自动更新光标的时间
        private float myTime;

        // 显示光标的计数   ，显示合理（仅位大于零），合理隐藏(小于等于零)
        private static int showCursorCount = 0;

        public static RayRecrive currentRayRecrive = null;

        private void Start()
        {
            // Puts the first child 2.5 units ahead of the ray origin; Start fails if there is no
            // child.
            transform.GetChild(0).localPosition = new Vector3(0f, 0f, 2.5f);
            
			ray = new Ray (transform.position, transform.forward);
        }

        private void Update()
        {
            myTime += Time.deltaTime;
            // If the cursor field is unassigned, this check fails and the else branch leaves the
            // cursor alone.
            if(cursor && showCursorCount > 0)
            {
                //显示光标
                if(!cursor.activeSelf)
                {
                    // Scale grows with distance from the origin so the cursor keeps a steady
                    // apparent size: 5 units away with scaleValue 0.02 gives scale 0.1.
                    cursor.transform.localScale = new Vector3(1f, 1f, 1f) * (cursor.transform.position - transform.position).magnitude * scaleValue;
                    cursor.SetActive(true);
                }

                // Hit plays while NGUI hovers an object or some RayRecrive is active;
                // cursor_Animator must be set whenever cursor is.
                if(UICamera.hoveredObject != null || currentRayRecrive != null)
                {
                    cursor_Animator.SetBool("Hit", true);
                }
                else
                {
                    cursor_Animator.SetBool("Hit", false);
                }
            }
            else
            {
                if(cursor && cursor.activeSelf)
                {
                    cursor.SetActive(false);
                }
            }

            //射线打中的代码
            if(cursor && showCursorCount > 0 || myTime > rateTime)
            {
                if(Game.Instance().StateManager.State == Manager.GameState.None)
                {
                    ray = new Ray(transform.position, transform.forward);

                    if (Physics.Raycast(ray, out hit, float.PositiveInfinity, mask))
                    {
						// Distance is taken to the hit transform's pivot, not to hit.point, and
						// every RayRecrive compares its range against this value.
						lengh = (transform.position - hit.transform.position).magnitude;
                        if (cursor && cursor.activeInHierarchy)
                        {
                            // Within cursorLengh the cursor sits on the surface; farther away it
                            // snaps back to its parent's origin.
                            if (lengh < cursorLengh)
                            {
                                cursor.transform.position = hit.point;
                            }
                            else
                            {
                                cursor.transform.localPosition = Vector3.zero;
                            }

                            cursor.transform.localScale = new Vector3(1f, 1f, 1f) * (cursor.transform.position - transform.position).magnitude * scaleValue;
                        }

                        // When the target changes, the old one gets OnRayLeave before the new one
                        // gets OnRayReceive. Hitting the same transform again calls neither.
                        if (lastHit != null && hit.transform != lastHit)
                        {
                            if (lastHit.GetComponent<RayRecrive>())
                            {
                                lastHit.GetComponent<RayRecrive>().OnRayLeave();
                                if (EvnOnRayCastLeave != null && gameObject.transform.parent != null && gameObject.transform.parent.parent != null)
                                {
                                    EvnOnRayCastLeave(lastHit.transform, gameObject.transform.parent.parent);
                                }
                            }
                            if (hit.transform.GetComponent<RayRecrive>())
                            {
                                Transform sender = null;
                                if (gameObject.transform.parent != null && gameObject.transform.parent.parent != null)
                                {
                                    sender = gameObject.transform.parent.parent;
                                }
                                hit.transform.GetComponent<RayRecrive>().OnRayReceive(lengh, sender);
                                if (EvnOnRayCastEnter != null && gameObject.transform.parent != null && gameObject.transform.parent.parent != null)
                                {
                                    EvnOnRayCastEnter(hit.transform, gameObject.transform.parent.parent, lengh);
                                }
                            }
                            // lastHit is updated even when the new target has no RayRecrive, so a
                            // later return to a receiver counts as a change.
                            lastHit = hit.transform;
                        }
                        else if (lastHit == null)
                        {
                            if (hit.transform.GetComponent<RayRecrive>())
                            {
                                Transform sender = null;
                                if (gameObject.transform.parent != null && gameObject.transform.parent.parent != null)
                                {
                                    sender = gameObject.transform.parent.parent;
                                }
                                hit.transform.GetComponent<RayRecrive>().OnRayReceive(lengh, sender);
                                if (EvnOnRayCastEnter != null && gameObject.transform.parent != null && gameObject.transform.parent.parent != null)
                                {
                                    EvnOnRayCastEnter(hit.transform, gameObject.transform.parent.parent, lengh);
                                }
                            }
                            lastHit = hit.transform;
                        }
                    }
                    else
                    {
						// Resetting to 99999 on a miss makes every RayRecrive.Update see itself as
						// out of range.
						if(lengh != 99999f)
						{
							lengh = 99999f;
						}

                        if (lastHit != null)  
                        {
                            if (lastHit.GetComponent<RayRecrive>())
                            {
                                lastHit.GetComponent<RayRecrive>().OnRayLeave();
								if (EvnOnRayCastLeave != null && gameObject.transform.parent != null && gameObject.transform.parent.parent != null)
                                {
									EvnOnRayCastLeave(lastHit.transform, gameObject.transform.parent.parent);
                                }
                            }
                        }
                        lastHit = null;
                    }
                    // Reset only after a cast in GameState.None, so in other states myTime keeps
                    // growing.
                    myTime = 0;
                }
            }
         }

        // 显示小手光标
        public static void ShowCursor()
        {
            // A counter rather than a flag, so overlapping users can each show the cursor; an
            // unmatched HideCursor keeps it hidden until enough ShowCursor calls bring it back
            // above zero.
            ++showCursorCount;
        }
        // 隐藏小手光标
        public static void HideCursor()
        {
            --showCursorCount;
        }

        public delegate void Delegate_OnRayCastHitEnter(Transform hitTrans, Transform sender, float fLength);
        /// <summary>
        /// sender is this object's grandparent; neither event is raised when that grandparent does
        /// not exist.
        /// </summary>
        public static event Delegate_OnRayCastHitEnter EvnOnRayCastEnter = null;

        public delegate void Delegate_OnRayCastHitLeave(Transform hitTrans, Transform sender);
        public static event Delegate_OnRayCastHitLeave EvnOnRayCastLeave = null;

    }

}
