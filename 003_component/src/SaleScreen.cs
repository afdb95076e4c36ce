/*
 * Offers one discounted card at a time once the profile's TotalEnemiesKilled reaches
 * EnemiesToKill, but never in a scene whose name contains "comic". When the offer triggers, the
 * threshold is subtracted from the kill counter and a random card is picked from those in
 * CardsInSale that the profile does not already own as an alien or proto-tool card. Show(card)
 * fills in the icon, the localized name and the before, after and percent-off prices. BuyClick
 * charges gems through the profile controller, records alien and proto-tool purchases as
 * unblocked, and offers the gem shop when gems run short. Hide reverses the tweens and deactivates
 * the object 0.2 seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaleScreen : OmniverseEntity
{
  private GameCard m_card;

  private UIPanel m_content
  {
    get
    {
      return transform.FindChild("content").GetComponent<UIPanel>();
    }
  }

  private TweenScale m_scale
  {
    get
    {
      return m_content.GetComponent<TweenScale>();
    }
  }

  private TweenAlpha m_alpha
  {
    get
    {
      return m_content.GetComponent<TweenAlpha>();
    }
  }

  private UILabel m_name
  {
    get
    {
      return m_content.transform.FindChild("item_name").GetComponent<UILabel>();
    }
  }

  private UILabel m_priceBefore
  {
    get
    {
      return m_content.transform.FindChild("price_before").GetComponent<UILabel>();
    }
  }

  private UILabel m_priceAfter
  {
    get
    {
      return m_content.transform.FindChild("price_after").GetComponent<UILabel>();
    }
  }
  
  private UILabel m_percent
  {
    get
    {
      return m_content.transform.FindChild("off_percent").GetComponent<UILabel>();
    }
  }

  public List<GameCard> CardsInSale;

  /// <summary>
  /// Kills needed for each offer; any excess carries over, so 450 kills with the default 200
  /// trigger one offer and leave 250.
  /// </summary>
  public int EnemiesToKill = 200;

  private void Start()
  {
    CheckIfShouldShow();
  }

  private void MoreGemsCallback(int p_answer)
  {
    // Answer 0 is treated as yes and opens the gem purchase screen; any other answer does nothing
    // here.
    if (p_answer == 0)
    {
      application.UI.MainMenu.BuyGemsClick();
    }
  }

  public void BuyClick()
  {
    OmniverseProfileController.PurchaseError p_error = application.Controller.Profile.PurchaseCard(m_card, OmniverseProfileController.Currency.Gem, true);

    // Any result other than NotEnoughGems or Success leaves the screen open; the money display is
    // refreshed in every case.
    if (p_error == OmniverseProfileController.PurchaseError.NotEnoughGems)
    {
      application.UI.Modal.ShowGenericBlocking("shop_researchPoints_needMore", GenericBlocking.Mode.YesOrNo, MoreGemsCallback);
    }
    else if (p_error == OmniverseProfileController.PurchaseError.Success)
    {
      application.UI.Modal.ShowNewItem(m_card.Sprite, m_card.Category);

      // Cards of neither type only get the new-item popup.
      AlienCard alienCard = m_card as AlienCard;
      ProtoToolCard protoToolCard = m_card as ProtoToolCard;
      if (alienCard != null)
      {
        application.Controller.Profile.Data.UnblockedCorruptedAliens.Add(alienCard.Type);
      }
      if (protoToolCard != null)
      {
        application.Controller.Profile.Data.UnblockedCorruptedProtoTools.Add(protoToolCard.Type);
      }

      Hide();
    }

    application.UI.MainMenu.UpdateMoney();
  }

  public void CloseClick()
  {
    Hide();
  }

  public void CheckIfShouldShow()
  {
    if (application.Controller.Profile.Data.TotalEnemiesKilled >= EnemiesToKill)
    {
      if(!Application.loadedLevelName.Contains("comic"))
      {
        // The counter is reduced even when Show then finds no card to offer.
        application.Controller.Profile.Data.TotalEnemiesKilled -= EnemiesToKill;
        Show();
      }
    }
  }

  public void Show()
  {
    // Works on a copy so that the serialized CardsInSale list still holds owned cards for later
    // checks.
    List<GameCard> cardsInSale = new List<GameCard>(CardsInSale);

    cardsInSale.RemoveAll(delegate(GameCard card)
    {
      return application.Controller.Profile.GetAlienCardList().Contains(card);
    });
    cardsInSale.RemoveAll(delegate(GameCard card)
    {
      return application.Controller.Profile.GetProtoToolCardList().Contains(card);
    });

    // When every card is already owned, nothing is shown.
    if (cardsInSale.Count == 0) { return; }

    Show(Utils.RandomElement(cardsInSale));
  }

  public void Show(GameCard p_card)
  {
    gameObject.SetActive(true);

    m_scale.Play(true);
    m_alpha.Play(true);

    m_card = p_card;

    string head = string.Empty;
    // Categories outside these five get an empty prefix, so the localization key is the sprite
    // name alone.
    switch (p_card.Category)
    {
      case GameCardType.AlienForm:
        head = "alienName_";
        break;
      case GameCardType.Attack:
        head = "cardName_";
        break;
      case GameCardType.ProtoTool:
        head = "protoName_";
        break;
      case GameCardType.Consumable:
        head = "consumableName_";
        break;
      case GameCardType.Trinket:
        head = "trinketName_";
        break;
    }

    Texture p_cardIcon = Resources.Load(m_card.Sprite, typeof(Texture)) as Texture;
    m_content.transform.FindChild("card_item/texture").GetComponent<UITexture>().mainTexture = p_cardIcon;
    m_content.transform.FindChild("item_name").GetComponent<UILabel>().text = LocalizationBen10.Get<string>(head + p_card.Sprite).ToUpper();

    int base_price = p_card.Price.Gems;
    int sale_price = p_card.SalePrice.Gems;
    // Integer division truncates: a base of 150 and a sale price of 100 give 5000 / 150 = 33%. The
    // base price must be non-zero.
    int sale_percent = (100 * (base_price - sale_price)) / base_price;
    m_priceBefore.text = base_price.ToString();
    m_priceAfter.text = sale_price.ToString();
    m_percent.text = sale_percent.ToString() + "%";
  }

  public void Hide()
  {
    m_scale.Play(false);
    m_alpha.Play(false);

    // Cancelling first leaves only one pending Deactivate, timed from the latest Hide.
    CancelInvoke("Deactivate");
    Invoke("Deactivate", 0.2f);
  }

  private void Deactivate()
  {
    gameObject.SetActive(false);
  }
}
