/*
 * A Button whose state Sprites each carry a centered TextField named "field"; the field property
 * writes the same text to all of them.
 */
using UnityEngine;
using jaldatec.motion;

namespace jaldatec.ui.component
{
	[System.Serializable]
	public class LabelButton : Button
	{
        #region PROPERTIES
        [SerializeField]
        [HideInInspector]
        private string m_field;
        public string field { get{ return this.m_field; } set { this.m_field = value; for(int i=0;i<this._content.numChildren;i++){ ContainerObject _child = this._content[i].Cast<ContainerObject>(); TextField _field = _child["field"].Cast<TextField>(); if(_field!=null)_field.text=value; } } }
        #endregion

        #region METHODS
        public override DisplayObject AddState<T>(string p_alias)
        {
            // T is ignored, so states are always Sprites, and a state that already has a "field"
            // label is returned unchanged.
            Sprite l_state = base.AddState<Sprite>(p_alias) as Sprite;
            if (l_state == null) return null;
            TextField l_field = l_state["field"] as TextField;
            if (l_field != null) return l_state;

            l_field = UI.Instantiate<TextField>();
            l_field.name = "field";
            l_field.autoSize = TextField.AutoSize.NONE;
            l_field.aligment = TextField.Align.MID_CENTER;
            l_field.reference = ReferenceFlag.SIZE_XY;
            l_field.size = Vector2.one;
            l_field.text = this.m_field;
            l_state.AddChild(l_field);
            return l_state;
        }
        protected override void OnBuild()
        {
            // m_field is set before base.OnBuild because Button.OnBuild adds the "none" state
            // through this override, which copies m_field into the new label.
            this.m_field = "field";
            base.OnBuild();
        }
	    #endregion
	}
}
