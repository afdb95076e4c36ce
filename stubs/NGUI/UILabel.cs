// Stand-in for NGUI's UILabel, written for this port: a text widget. It keeps its text, font and
// line width; nothing is drawn, so the processed text is the text itself. As in the copy of NGUI
// that the game shipped with, the processed text can be set, and after processing the label sends
// PostProcessFixedText to its object's scripts so that one of them may rewrite it.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField]
	UIFont m_font;
	[SerializeField]
	string m_text = "";
	[SerializeField]
	int m_lineWidth;
	string m_processedText;

	public UIFont font
	{
		get { return m_font; }
		set { m_font = value; }
	}

	public string text
	{
		get { return m_text; }
		set
		{
			m_text = value ?? "";
			ProcessText();
		}
	}

	public int lineWidth
	{
		get { return m_lineWidth; }
		set { m_lineWidth = value; }
	}

	public string processedText
	{
		get
		{
			if (m_processedText == null) ProcessText();
			return m_processedText;
		}
		set { m_processedText = value; }
	}

	void Start()
	{
		if (m_processedText == null) ProcessText();
	}

	void ProcessText()
	{
		m_processedText = m_text;
		SendMessage("PostProcessFixedText", null, SendMessageOptions.DontRequireReceiver);
	}
}
