/*
 * Passes a checked toggle to the nearest parent LanguageSettings together with this item's
 * LanguageName; unchecking does nothing.
 */
using UnityEngine;

public class LanguageSelectionItem : MonoBehaviour
{
  public string LanguageName;

  private void OnLanguageSelected(bool selected)
  {
    if (selected)
    {
      LanguageSettings controller = NGUITools.FindInParents<LanguageSettings>(gameObject);
      controller.OnLanguageSelected(LanguageName);
    }
  }
}
