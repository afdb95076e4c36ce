/*
 * Runs a scrolling credits screen. Show creates one CreditsCategory per category of each
 * configured Company and stacks them down the content panel with alternating horizontal offsets.
 * Update then scrolls the panel upward each frame until it passes the last category, and calls
 * Hide. m_posY holds the running vertical position during layout and later serves as the end point
 * for the scroll check. m_list tracks the created categories so ClearCompanies can destroy them,
 * and the pause control stays hidden while the credits are visible.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreditsScreen : OmniverseEntity
{
    [SerializeField]
    CreditsCategory m_categoryTemplate;
    public Company[] Companies;
    float m_posY = 0;
    float m_posX = 0;
    int m_height;
    List<CreditsCategory> m_list;
    public bool IsVisible;

    #region Info class defines
    [System.Serializable]
    public class Company
    {
        public string Name;
        public CreditCategory[] Category;
    }

    [System.Serializable]
    public class CreditCategory
    {
        public string Title;
        public PeopleInfo[] People;
    }

    [System.Serializable]
    public class PeopleInfo
    {
        public string Role;
        public string Name;
    }
    #endregion

    UIAnchor m_anchor
    {
        get
        {
            return GetComponent<UIAnchor>();
        }
    }

    UIPanel m_content
    {
        get
        {
            return transform.FindChild("content").GetComponent<UIPanel>();
        }
    }

    public void Show(float offset = 0f)
    {
        // Cancels any pending invocation of Deactivate, so a scheduled deactivation cannot hide
        // the screen that is being shown.
        CancelInvoke("Deactivate");

        transform.gameObject.SetActive(true);
        m_anchor.uiCamera = UICamera.mainCamera;
        m_anchor.transform.localPosition = new Vector3(0f, 0f, -150f);
        // Content is reset to the origin so each showing scrolls from the top.
        m_content.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_list = new List<CreditsCategory>();
        PopulateCompanies();
        if (application.UI.MainMenu.Pause)
        {
            application.UI.MainMenu.Pause.gameObject.SetActive(false);
        }
        IsVisible = true;
        ShowBG(true);
    }

    void ShowBG(bool p_show)
    {
        // Changes to sharedMaterial apply to every renderer using that material. The texture is
        // loaded on show and unloaded on hide to release it.
        Material mat = transform.Find("background_dots").renderer.sharedMaterial;
        if (p_show)
        {
            mat.SetTexture("_MainTex", Resources.Load("grey_base_02") as Texture);

        }
        else
        {
            Texture tex = mat.GetTexture("_MainTex");
            mat.SetTexture("_MainTex", null);
            Resources.UnloadAsset(tex);
        }
    }

    public void DisableColliderOnly()
    {
        ClearCompanies();
        IsVisible = false;
        if (application.UI.MainMenu.Pause)
        {
            application.UI.MainMenu.Pause.gameObject.SetActive(true);
        }

        Transform hideBtn = transform.FindChild("hideBtn");
        if (hideBtn != null)
        {
            hideBtn.gameObject.SetActive(false);
        }
    }

    public void Hide()
    {
        ClearCompanies();
        IsVisible = false;
        if (application.UI.MainMenu.Pause)
        {
            application.UI.MainMenu.Pause.gameObject.SetActive(true);
        }
        Deactivate();
    }

    void Deactivate()
    {
        ShowBG(false);
        transform.gameObject.SetActive(false);
    }

    void ClearCompanies()
    {
        for (int i = 0; i < m_list.Count; i++)
        {
            Destroy(m_list[i].transform.gameObject);
        }
        m_list.Clear();
    }

    void PopulateCompanies()
    {
        CreditsCategory last = null;
        //for each companies...
        for (int i = 0; i < Companies.Length; i++)
        {
            //gets the info of the current company
            CreditCategory[] categories = Companies[i].Category;
            string companyName = Companies[i].Name;
            //parses all top categories
            for (int j = 0; j < categories.Length; j++)
            {
                //gets a reference to the category and sets it up
                CreditsCategory cat = Instantiate(m_categoryTemplate) as CreditsCategory;
                cat.Category = categories[j].Title;
                m_list.Add(cat);

                //if is first title of the category, then shows the company's name
                if (j == 0)
                {
                    cat.ShowCompanyName(companyName);
                }
                else
                {
                    cat.ShowCompanyName(string.Empty);
                }

                //populates the credits
                PopulateCredits(cat, categories[j].People);

                // Within a company, even-numbered categories sit at x -20 and odd-numbered ones at
                // x 20.
                if (j % 2 == 0)
                {
                    m_posX = -20f;
                }
                else
                {
                    m_posX = 20f;
                }

                DebugLog(Companies[i].Name);

                if (i == 0 && j == 0)
                {
                    m_posY = 0f;
                }
                else
                {
                    // Each category goes below the previous one by the previous base height plus
                    // 20, and a new company adds a further 400. For example, with a first category
                    // at -400 and a base height of 300, the next sits at -720, or at -1120 if it
                    // starts a new company.
                    m_posY -= last.Base.transform.localScale.y + 20f;
                }

                if (j == 0)
                    m_posY -= 400f;

                cat.transform.parent = m_content.transform;
                cat.transform.localScale = Vector3.one;
                cat.transform.localPosition = new Vector3(m_posX, m_posY, -10f);

                last = cat;
            }
        }
    }

    void Update()
    {
        Vector3 pos = m_content.transform.localPosition;
        // Scrolls up 150 units per second, independent of frame rate.
        m_content.transform.localPosition = new Vector3(pos.x, pos.y + 150 * Time.deltaTime, pos.z);

        // Hides once the scroll has run 2000 units past the last category. With m_posY at -1500,
        // for example, this fires when the content y exceeds 3500.
        if (-pos.y < m_posY - 2000f)
        {
            Hide();
        }
    }

    void PopulateCredits(CreditsCategory p_category, PeopleInfo[] p_array)
    {
        for (int i = 0; i < p_array.Length; i++)
        {
            p_category.AddItem(p_array[i].Role, p_array[i].Name);
        }
    }

    int LastCategorySize(int p_index)
    {
        int total = 0;
        total += Companies[p_index].Category[Companies[p_index].Category.Length - 1].People.Length;
        return total;
    }
}
