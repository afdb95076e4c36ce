/*
 * Keeps an ordered list of child display objects for a container, mirroring the direct children of
 * its transform, and provides add, remove, lookup and reordering operations on that list. Each
 * change to the list renumbers the children through RefreshHierarchyName and updates
 * m_lastChildCount. In editor mode, OnDisplay rebuilds the list from the transform whenever the
 * transform's child count differs from that stored count. Every display pass draws each child,
 * calls OnHierarchyChange once if any child reports a dirty state, and grows the container's
 * bounding rect to cover itself and, through RetroDisplay, its children.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace jaldatec.ui
{
    [System.Serializable]
    public class ContainerObject : InteractiveObject
    {
        #region Attributes
        [SerializeField]
        [HideInInspector]
        List<DisplayObject> m_hierarchy;

        [SerializeField]
        [HideInInspector]
        int m_lastChildCount = 0;
        #endregion // Attributes

        #region Queries
        public DisplayObject this[int i]
        {
            get
            {
                return GetChildAt(i);
            }
        }

        public DisplayObject this[string p_name]
        {
            get
            {
                // Resolves a dot-separated path such as "panel.button", one segment per nesting
                // level, by matching each segment against the names in the current container's
                // list.
                var names = p_name.Split('.');
                DisplayObject dispobj = this;

                bool found = false;

                foreach (var cname in names)
                {
                    found = false;
                    var territory = dispobj as ContainerObject;

                    if(territory != null)
                    {
                        // List.Find returns null when no child has the name, which ends the walk
                        // and makes the indexer return null.
                        dispobj = territory.m_hierarchy.Find(d => { if (d.name == cname) return true; return false; });
                    }

                    if (dispobj == null)
                    {
                        break;
                    }

                    found = true;
                }

                if (found == false)
                {
                    return null;
                }

                return dispobj;
            }
        }

        /// <summary>
        /// Walks up from p_child through its parents until it reaches this container, collecting
        /// names, then reverses them. For this → a → b, Path(b) gives "a.b"; this container's own
        /// name is not included, and the result is "" when this container is not an ancestor of
        /// p_child.
        /// </summary>
        public string Path(DisplayObject p_child)
        {
            var dp = p_child;
            var path = new List<string>();

            path.Add(dp.name);
            bool find = false;

            for (; ; )
            {
                dp = dp.parent;
                if (dp == null) break;

                if (dp == this)
                {
                    find = true;
                    break;
                }

                path.Add(dp.name);
            }

            path.Reverse();

            return find ? string.Join(".", path.ToArray()) : "";
        }

        /// <summary>
        /// Returns -1 for objects that are not descendants; otherwise the difference between the
        /// child's and this container's order values.
        /// </summary>
        public int GetChildOrder(DisplayObject p_child)
        {
            if (!Contains(p_child)) return -1;

            return p_child.order - order;
        }
        #endregion // Queries

        #region Module
        /// <summary>
        /// Passes each child its current list index; called after every reorder so the indices
        /// passed to children match their positions.
        /// </summary>
        void RefreshHierarchyName()
        {
            for (int i = 0; i < m_hierarchy.Count; i++)
            {
                DisplayObject.SetChildHierarchyName(m_hierarchy[i], i);
            }
        }

        /// <summary>
        /// Rebuilds m_hierarchy from the transform's direct children that carry a DisplayObject,
        /// sorted by GetDepth ascending. Transforms without a DisplayObject are skipped. Every
        /// collected child is marked fully dirty and added, and when p_recursive is set each child
        /// container rebuilds its own list in turn.
        /// </summary>
        List<DisplayObject> BuildHierarchy(bool p_recursive)
        {
            var list = new List<DisplayObject>(); 

            if (null == transform)
            {
                return list;
            }

            // GET ALL DISPLAYOBJECTS AND ORDER THEM BY DEPTH
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform t = transform.GetChild(i);
              
                if (null == t)
                {
                    continue;
                }

                DisplayObject dispobj = t.GetComponent<DisplayObject>();

                if (dispobj == null)
                {
                    continue;
                }

                list.Add(dispobj);
            }

            // ORDER BY DEPTH
            list.Sort((DisplayObject a, DisplayObject b) =>
            {
                var ad = DisplayObject.GetDepth(a);
                var bd = DisplayObject.GetDepth(b);

                if (ad < bd)
                {
                    return -1;
                }
                else if (ad > bd)
                {
                    return 1;
                }

                return 0;
            });

            // Replaces the previous list outright, so manual ordering made through SetChildIndex
            // or SwapChildren is lost on a rebuild.
            m_hierarchy = list;

            // INFORM INDEX ORDER
            for (int i = 0; i < m_hierarchy.Count; i++)
            {
                DisplayObject.SetChildHierarchyName(m_hierarchy[i], i);
                DisplayObject.SetChildDirty(m_hierarchy[i], DisplayObject.DirtyFlag.ALL);

                DisplayObject.SetAdded(m_hierarchy[i]);

                if (p_recursive)
                {
                    var child = m_hierarchy[i] as ContainerObject;

                    if (null == child)
                    {
                        continue;
                    }

                    child.BuildHierarchy(p_recursive);
                }
            }

            return list;
        }

        /// <summary>
        /// Counts the direct children carrying a DisplayObject and, as a side effect of reading it,
        /// stores that count in m_lastChildCount.
        /// </summary>
        int m_transformDisplayObjectCount
        {
            get
            {
                int r = 0;

                for(int i = 0; i<transform.childCount; i++)
                {
                    var t = transform.GetChild(i).GetComponent<DisplayObject>();

                    if(null != t)
                    {
                        r++;
                    }
                }

                m_lastChildCount = r;

                return r;
            }
        }
        #endregion // Module

        #region Hierarchy
        public int numChildren
        {
            get
            {
                // Reports 0 until the list exists, for example before OnBuild or Start has run.
                return (null != m_hierarchy) ? m_hierarchy.Count : 0;
            }
        }

        public void AddChild(DisplayObject p_child)
        {
            AddChildAt(numChildren-1, p_child);
        }

        public void AddChildAt(int p_index, DisplayObject p_child)
        {
            // Clamped to the current range plus the end position; an empty list clamps to 0.
            p_index = Mathf.Clamp(p_index, 0, numChildren);

            // If p_child is already in this list it is moved; otherwise it is detached from its
            // old parent and reparented here.
            var hierarchy = m_hierarchy;
            var index = hierarchy.IndexOf(p_child);

            // ADD
            if (index < 0)
            {
                // REMOVE FROM PARENT
                if (p_child.parent != null)
                {
                    // Detaching first keeps the old parent's list consistent with the transform
                    // reparenting below.
                    p_child.parent.RemoveChild(p_child);
                }

                // ADD
                p_child.transform.parent = transform;

                hierarchy.Insert(p_index, p_child);
                DisplayObject.SetAdded(p_child);
            }
            // PUT IN THE END OF GROUP
            else
            {
                hierarchy.Remove(p_child);
                // After Remove the list is one shorter, so the index is capped at the new count to
                // stay a valid insertion point.
                hierarchy.Insert(Mathf.Min(p_index, hierarchy.Count), p_child);
            }

            RefreshHierarchyName();
            // Keeping this equal to the list size stops the editor check in OnDisplay from
            // treating this change as an external edit and rebuilding.
            m_lastChildCount = m_hierarchy.Count;
            DisplayObject.SetChildDirty(p_child, DisplayObject.DirtyFlag.ALL);
        }

        /// <summary>
        /// Does nothing when p_child is not a direct entry in this list. p_destroy is passed on to
        /// SetRemoveFlag together with the removal flag.
        /// </summary>
        public void RemoveChild(DisplayObject p_child, bool p_destroy)
        {
            var index = m_hierarchy.IndexOf(p_child);

            if (index < 0) return;

            m_hierarchy.Remove(p_child);
            DisplayObject.SetRemoveFlag(p_child, true, p_destroy);

            RefreshHierarchyName();
            m_lastChildCount = m_hierarchy.Count;
        }

        public void RemoveChild(DisplayObject p_child)
        {
            RemoveChild(p_child, false);
        }

        public void RemoveChildAt(int p_index, bool p_destroy)
        {
            // Indices outside 0..count-1 are ignored.
            if (p_index < 0) return;
            if (p_index >= m_hierarchy.Count) return;

            var child = m_hierarchy[p_index];

            m_hierarchy.RemoveAt(p_index);

            DisplayObject.SetRemoveFlag(child, true, p_destroy);

            RefreshHierarchyName();
            m_lastChildCount = m_hierarchy.Count;
        }

        public void RemoveChildAt(int p_index)
        {
            RemoveChildAt(p_index, false);
        }

        public int GetChildIndex(DisplayObject p_child)
        {
            return m_hierarchy.IndexOf(p_child);
        }

        public T GetChildAt<T>(int p_index) where T : DisplayObject
        {
            return GetChildAt(p_index) as T;
        }

        /// <summary>
        /// Out-of-range indices are clamped, so -5 returns the first child and a value past the end
        /// returns the last child.
        /// </summary>
        public DisplayObject GetChildAt(int p_index)
        {
            p_index = Mathf.Clamp(p_index, 0, numChildren - 1);
            return m_hierarchy[p_index];
        }

        public T GetChildByName<T>(string p_name) where T : DisplayObject
        {
            return GetChildByName(p_name) as T;
        }

        public DisplayObject GetChildByName(string p_name)
        {
            return m_hierarchy.Find(it =>
            {
                if (it.name == p_name)
                {
                    return true;
                }

                return false;
            });
        }

        /// <summary>
        /// Walks the parent chain, so this returns true for descendants at any depth; IsChild only
        /// accepts direct children.
        /// </summary>
        public bool Contains(DisplayObject p_child)
        {
            for (var it = p_child.parent; it != null; it = it.parent)
            {
                if (it == (DisplayObject)this)
                    return true;
            }

            return false;
        }

        public bool IsChild(DisplayObject p_child)
        {
            return p_child.parent == (DisplayObject)this;
        }

        public void SwapChildren(DisplayObject p_a, DisplayObject p_b)
        {
            // GetChildIndex yields -1 for objects not in this list, which makes the index overload
            // below return without changing anything.
            SwapChildren(GetChildIndex(p_a), GetChildIndex(p_b));
        }

        public void SwapChildren(int p_a, int p_b)
        {
            // CHECK RANGE
            if (p_a < 0) return;
            if (p_b < 0) return;
            if (p_a >= numChildren) return;
            if (p_b >= numChildren) return;

            var child_a = m_hierarchy[p_a];
            var child_b = m_hierarchy[p_b];

            m_hierarchy[p_a] = child_b;
            m_hierarchy[p_b] = child_a;

            RefreshHierarchyName();
        }

        public void SetChildIndex(DisplayObject p_child, int p_index)
        {
            // The clamp makes StepFront and StepBack safe at the ends: with 3 children, StepFront
            // on index 2 asks for 3, which clamps back to 2.
            p_index = Mathf.Clamp(p_index, 0, numChildren-1);

            m_hierarchy.Remove(p_child);
            m_hierarchy.Insert(p_index, p_child);

            RefreshHierarchyName();
        }

        public void ToFront(DisplayObject p_child)
        {
            SetChildIndex(p_child, numChildren-1);
        }

        public void ToBack(DisplayObject p_child)
        {
            SetChildIndex(p_child, 0);
        }

        public void StepFront(DisplayObject p_child)
        {
            SetChildIndex(p_child, GetChildIndex(p_child) + 1);
        }

        public void StepBack(DisplayObject p_child)
        {
            SetChildIndex(p_child, GetChildIndex(p_child) - 1);
        }
        #endregion // Hierarchy

        #region Models
        protected override void ValidateMouseOver()
        {
            base.ValidateMouseOver();
            // Outside editor mode the container itself never reports hover, whatever the base
            // check decided.
            if (stage.mode != StageMode.Editor)
            {
                mouseOver = false;
            }
        }
        #endregion // Models

        #region View
        protected override void OnDisplay()
        {
            if (stage.mode == StageMode.Editor)
            {
                // A differing count means children were added to or removed from the transform
                // outside this API, so the whole subtree is rebuilt.
                var valid = m_lastChildCount != transform.childCount;

                if (valid)
                {
                    BuildHierarchy(true);
                    m_lastChildCount = transform.childCount;
                }
            }


            var dirty = false;

            for(int i = 0; i<m_hierarchy.Count; i++)
            {
                // Display runs before the dirty test on the same line is read, so every child is
                // drawn even after one has already reported dirty.
                m_hierarchy[i].Display();
                dirty = dirty || m_hierarchy[i].isStateDirty;
            }

            if(dirty)
            {
                // Called once per pass at most, however many children changed state.
                OnHierarchyChange();
            }

            // UPDATE BOUNDING
            bounding.xMin = Mathf.Min(screenRect.xMin, bounding.xMin);
            // Together with the RetroDisplay merges this produces the union of the container's own
            // rect and all child bounds.
            bounding.yMin = Mathf.Min(screenRect.yMin, bounding.yMin);
            bounding.xMax = Mathf.Max(screenRect.xMax, bounding.xMax);
            bounding.yMax = Mathf.Max(screenRect.yMax, bounding.yMax);
        }

        // VIRTUAL
        protected override void GenerateBounding()
        {
            base.GenerateBounding();
            // Starts the union from the container's own rect; RetroDisplay then widens it by each
            // child's bounds.
            bounding = screenRect;
        }

        // VIRTUAL
        protected override void RetroDisplay(DisplayObject p_child)
        {
            // Grows the bounding rect to include this child's bounds, so the container's bounds
            // cover all of its children.
            base.RetroDisplay(p_child);

            // UPDATE BOUNDING
            bounding.xMin = Mathf.Min(p_child.bounding.xMin, bounding.xMin);
            bounding.yMin = Mathf.Min(p_child.bounding.yMin, bounding.yMin);
            bounding.xMax = Mathf.Max(p_child.bounding.xMax, bounding.xMax);
            bounding.yMax = Mathf.Max(p_child.bounding.yMax, bounding.yMax);
        }

        protected virtual void OnHierarchyChange()
        {

        }
        #endregion // View

        #region Unity lifecycle
        public override void Start()
        {
            base.Start();
            // Builds only the direct children; nested containers build their own lists in their
            // own Start.
            BuildHierarchy(false);
        }

        protected override void OnBuild()
        {
            base.OnBuild();
            // Starts with an empty list and a zero count, so the first editor OnDisplay sees a
            // count mismatch whenever the transform already has children.
            m_hierarchy = new List<DisplayObject>();
            m_lastChildCount = 0;
        }
        #endregion // Unity lifecycle
    }
}
