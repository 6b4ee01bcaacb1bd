/*
 * Base slot for UIPageController. It holds a content object that Clear hides and Activity shows,
 * with isActivity mirroring that state. Activity ignores the ID here, and both methods are virtual
 * for subclasses. Start defaults contains to the first child, and to selectObj as well when it has
 * a Collider, while SetIndex writes the slot position into UIChangePage components.
 */
using UnityEngine;

namespace GarviTor.UI
{
    public class UIPageUnit : MonoBehaviour
    {
        public GameObject contains;
        public bool isActivity;
        public GameObject selectObj;

        protected void Start()
        {
            if (contains == null)
            {
                contains = transform.GetChild(0).gameObject;
            }

            if (selectObj == null && contains.GetComponent<Collider>() != null)
            {
                selectObj = contains;
            }
        }

        public void SetIndex(int i)
        {
            if (GetComponent<UIChangePage>() != null)
            {
                GetComponent<UIChangePage>().index = i;
            }
            else if (GetComponentsInChildren<UIChangePage>() != null)
            {
                foreach (UIChangePage changePage in GetComponentsInChildren<UIChangePage>())
                {
                    changePage.index = i;
                }
            }
        }

        public virtual void Clear()
        {
            contains.SetActive(false);
            isActivity = false;
        }

        public virtual void Activity(string ID)
        {
            contains.SetActive(true);
            isActivity = true;
        }
    }
}
