/*
 * Slides in a banner with the localized mission title and hides it after four seconds. The object
 * is deactivated one second after the slide-out starts.
 */
using UnityEngine;

public class MissionCompleteView : OmniverseEntity
{
    /// <summary>
    /// This is assigned only in Show, so Hide must not run before the first Show.
    /// </summary>
    private UIPanel m_content;

    public MissionCompleteView()
    {
    }

    void Start()
    {
    }

    public void Show(string p_mission)
    {
        m_content = transform.FindChild("content").GetComponent<UIPanel>();

        m_content.transform.FindChild("title").GetComponent<UILabel>().text = Localization.Localize(p_mission).ToUpper();

        // The base is moved back to (539, -27, 0) and the tween is reset on every show, so the
        // animation always starts from the same layout.
        m_content.transform.FindChild("base").localPosition = new Vector3(539, -27, 0);

        transform.gameObject.SetActive(true);

        var tween = m_content.GetComponent<TweenPosition>();
        tween.Reset();
        tween.Play(true);

        CancelInvoke("Deactivate");
        CancelInvoke("Hide");
        Invoke("Hide", 4.0f);
    }

    public void Hide()
    {
        var tween = m_content.GetComponent<TweenPosition>();
        tween.Play(false);

        CancelInvoke("Deactivate");
        Invoke("Deactivate", 1.0f);
    }

    private void Deactivate()
    {
        transform.gameObject.SetActive(false);
    }
}
