/*
 * Builds a checkbox list of SupportedLanguages each time Show runs, by cloning a template item
 * into a UIGrid after destroying the clones left from the previous Show. Each clone gets a
 * localized language name, a font chosen for that language, and a checked state that matches the
 * current language. A selection comes back through LanguageSelectionItem to OnLanguageSelected,
 * which switches both localization systems.
 */
using UnityEngine;

public class LanguageSettings : MonoBehaviour
{
  public LanguageSelectionItem TemplateItem;

  public UIGrid TargetGrid;
  public string[] SupportedLanguages;

  public void Show()
  {
    transform.FindChild("Panel").gameObject.SetActive(true);

    // Iterating backwards keeps the indices valid while children are detached; the template is
    // skipped so it can be cloned again.
    for (int i = TargetGrid.transform.childCount - 1; i >= 0; i--)
    {
      Transform child = TargetGrid.transform.GetChild(i);
      if (child != TemplateItem.transform && child.GetComponent<LanguageSelectionItem>() != null)
      {
        // Destroy takes effect later in the frame, so detaching first takes the child out of the
        // grid before Reposition runs.
        child.parent = null;
        Destroy(child.gameObject);
      }
    }

    int letter = 0;
    foreach (string language in SupportedLanguages)
    {
      LanguageSelectionItem item = Instantiate(TemplateItem) as LanguageSelectionItem;
      item.LanguageName = language;
      item.transform.parent = TargetGrid.transform;
      item.transform.localScale = Vector3.one;
      // The letter prefix, as in "_A_English" and "_B_French", makes name order match array order
      // if the grid sorts by name.
      item.name = string.Format("_{0}_{1}", (char)('A'+letter), language);
      letter++;
      item.gameObject.SetActive(true);
      UILabel label = item.GetComponentInChildren<UILabel>();
      label.text = Localization.instance.Get("languageName", language).ToUpper();

      item.GetComponentInChildren<UICheckbox>().startsChecked = false;
      if (language == Localization.instance.currentLanguage)
      {
        item.GetComponentInChildren<UICheckbox>().isChecked = true;
      }
      else
      {
        item.GetComponentInChildren<UICheckbox>().isChecked = false;
      }


      label.font = LanguageController.instance.GetFontForLanguage(TemplateItem.gameObject.GetComponentInChildrenIncludeDisabled<UILabel>().font, language);

      // The comparison ignores case, so both "Arabic" and "arabic" get reshaped, right-aligned
      // text.
      if (language.ToLower() == "arabic")
      {
        label.text = ArabicSupport.ArabicFixer.Fix(label.text);
        label.pivot = UIWidget.Pivot.Right;
      }

    }

    TargetGrid.Reposition();
  }

  public void Hide()
  {
    transform.FindChild("Panel").gameObject.SetActive(false);
  }

  public void OnLanguageSelected(string p_language)
  {
    Localization.instance.currentLanguage = p_language;
    LocalizationBen10.ChangeLanguage(p_language);
  }
  
}
