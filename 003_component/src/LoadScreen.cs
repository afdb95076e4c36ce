/*
 * On start, shows a random localized loading hint in upper case and sets the grey_base_02 texture
 * on the background dots.
 */
using UnityEngine;

public class LoadScreen : OmniverseEntity {
  
	private UIAnchor m_bottomAnchor{
		get {return transform.FindChild("bottom_anchor").GetComponent<UIAnchor>();}
	}
	private UILabel m_hint {
		get {return m_bottomAnchor.transform.FindChild("hint").GetComponent<UILabel>();}
	}

	public string Hint{
		set{m_hint.text = value;}
	}

    void Start() {

        int quantity = 16;
        // Integer Random.Range excludes its upper bound, so this yields 1 to 16. Values below 10
        // get a leading zero: 7 gives loadHint_07 and 12 gives loadHint_12.
        int _random = Random.Range(1, quantity+1);
        string _hintKey;
        if (_random < 10) _hintKey = "loadHint_0" + _random ;
        else _hintKey = "loadHint_" + _random;

        Hint = LocalizationBen10.Get<string>(_hintKey).ToUpper();

        transform.FindChild("background_dots").renderer.sharedMaterial.SetTexture("_MainTex", Resources.Load("grey_base_02") as Texture);
    }

}
