/*
 * Holds one gem pack's values, copies each into a child UILabel as it is set, and runs the
 * purchase for that pack's product ID. BuyClick subscribes PurchaseResponse to the purchase
 * controller's store event before calling Buy. PurchaseResponse removes itself after the first
 * store event it receives. On a successful purchase with a matching ID, it adds Amount plus Bonus
 * gems to the profile. A success, a cancel or a failure all close the modal and re-enable its
 * input.
 */
using UnityEngine;

public class BuyGemsSlot : OmniverseEntity
{
  public string ID;

  private int m_amount;
  private string m_price;

  private int m_bonus;
  private int m_total;

  public int Amount
  {
    get
    {
      return m_amount;
    }
    set
    {
      m_amount = value;
      // The setter looks up the "amount" child on every assignment, so that child must exist
      // before Amount is set.
      transform.FindChild("amount").GetComponent<UILabel>().text = value.ToString();
    }
  }

  public string Price
  {
    get
    {
      return m_price;
    }
    set
    {
      m_price = value;
      transform.FindChild("price").GetComponent<UILabel>().text = value;
    }
  }

  public int Bonus
  {
    get
    {
      return m_bonus;
    }
    set
    {
      m_bonus = value;
      if (m_bonus > 0)
      {
        // The localized bonus text is used as a format string whose first placeholder takes the
        // bonus, so a Bonus of 20 inserts "20"; a zero or negative bonus clears the label.
        transform.FindChild("bonus").GetComponent<UILabel>().text = string.Format(Localization.Localize("text_buyGems_bonus").ToUpper(), value.ToString());
      }
      else
      {
        transform.FindChild("bonus").GetComponent<UILabel>().text = string.Empty;
      }
    }
  }

  public int Total
  {
    get
    {
      return m_total;
    }
    set
    {
      m_total = value;

      // Unlike the other labels, "total" is optional; without that child only the field is stored.
      if (transform.FindChild("total"))
      {
        transform.FindChild("total").GetComponent<UILabel>().text = m_total.ToString();
      }
    }
  }

  private void Awake()
  {
  }

  private void BuyClick()
  {
    if (string.IsNullOrEmpty(ID)) { return; }
    // A purchase already in progress turns the click into a no-op, so the handler is not
    // subscribed a second time.
    if (OmniversePurchaseController.Instance.IsPurchasing) { return; }

    OmniversePurchaseController.Instance.EventStore += PurchaseResponse;
    OmniversePurchaseController.Instance.Buy(ID, 1);
    // Modal input stays blocked until PurchaseResponse calls HideGemsModal.
    application.UI.Modal.BuyGemsModalEnableInput(false);

    application.UI.MainMenu.UpdateMoney();

    if (application.UI.MainMenu.AzmuthLab)
    {
    }
  }

  public void PurchaseResponse(StoreKitEvent p_event, string p_id)
  {
    switch (p_event)
    {
      case StoreKitEvent.PurchaseSuccessful:

        // A success for a different product ID still closes the modal but grants nothing.
        if (ID.Equals(p_id))
        {
          AddGemsToProfile(m_amount + m_bonus);
          application.UI.MainMenu.UpdateMoney();
          if (application.UI.MainMenu.AzmuthLab)
          {
          }
          application.UI.Modal.ShowNewItem("mission_reward", GameCardType.Collectable, (m_amount + m_bonus));
        }

        HideGemsModal();
        break;
      case StoreKitEvent.PurchaseCancelled:
        HideGemsModal();
        break;
      case StoreKitEvent.PurchaseFailed:
        HideGemsModal();
        break;
    }

    // Because the handler detaches after the switch, events outside the three handled cases also
    // detach it.
    OmniversePurchaseController.Instance.EventStore -= PurchaseResponse;
  }

  private void AddGemsToProfile(int p_gems)
  {
    // A zero or negative total leaves both counters unchanged; GemsPurchased grows by the same
    // amount as Gems.
    if (p_gems > 0)
    {
      application.Controller.Profile.Data.Money.Gems += p_gems;
      application.Controller.Profile.Data.GemsPurchased += p_gems;
    }
  }

  public void HideGemsModal()
  {
    application.UI.Modal.BuyGemsModalEnableInput(true);
    application.UI.Modal.ShowBuyGemsModal(false);
  }

}
