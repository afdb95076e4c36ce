/*
 * Shows a gem-purchase modal whose slot widgets are already built as children of "items". Each
 * Show fills one slot for each configured GemSlotData entry and pushes the shared modal
 * background's first child back by 100 units, which Hide moves forward again. Prices come from the
 * purchase controller by product ID and fall back to the serialized price. When a
 * UIDragPanelContents exists among the children, each slot's button forwards drag, press and
 * scroll events to it. EnableInput toggles a blocking collider, and Close re-enables input before
 * asking the modal manager to hide the modal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuyGemsModal : OmniverseEntity
{
  /// <summary>
  /// Inspector-editable values for one slot; PopulateSlots derives the slot's Total as Amount plus
  /// Bonus.
  /// </summary>
  [System.Serializable]
  public class GemSlotData
  {
    public string ID;
    public int Amount;
    public int Bonus;
    public float Price;
  }

  [SerializeField]
  private BuyGemsSlot m_slotTemplate;

  [SerializeField]
  private GemSlotData[] m_gemSlots;

  [SerializeField]
  private BoxCollider m_colliderDisableInput;

  private List<BuyGemsSlot> m_slotsLists;

  private void Start()
  {
    GetComponent<UIAnchor>().uiCamera = UICamera.mainCamera;
    transform.localPosition = new Vector3(0, 0, -400);
  }

  public void Show()
  {
    transform.gameObject.SetActive(true);

    PopulateSlots();


    // Show and Hide must stay paired: each Show moves this child 100 units back in z and only Hide
    // undoes it, so two Shows with no Hide between them leave it 200 units back.
    application.UI.Modal.m_bg.transform.GetChild(0).localPosition -= Vector3.forward * 100;
  }

  private void PopulateSlots()
  {
    float offset = 100;
    UIDragPanelContents dragPanel = GetComponentInChildren<UIDragPanelContents>();

    float x = 0;
    GameObject gemItemsTransform = transform.FindChild("items").gameObject;
    m_slotsLists = new List<BuyGemsSlot>();
    for (int i = 0; i < m_gemSlots.Length; i++)
    {
      GemSlotData data = m_gemSlots[i];

      // Entry i is written into child i of "items", so that child must exist and carry a
      // BuyGemsSlot for every entry in m_gemSlots; slots are reused, never instantiated.
      BuyGemsSlot gemSlot = gemItemsTransform.transform.GetChild(i).GetComponent<BuyGemsSlot>();
      gemSlot.ID = data.ID;
      gemSlot.Amount = data.Amount;
      gemSlot.Bonus = data.Bonus;
      gemSlot.Total = data.Amount + data.Bonus;

      // if there's no price we use a default one
      string price = OmniversePurchaseController.GetPriceForProduct(data.ID);
      // A null or empty store price falls back to the serialized float formatted with ToString, so
      // a Price of 0.99 is shown as "0.99".
      if(string.IsNullOrEmpty(price))
      {
        price = data.Price.ToString();
      }

      gemSlot.Price = price;

      m_slotsLists.Add(gemSlot);

      offset += 380;
      x += 380;

      if (dragPanel != null)
      {
        UIButton button = gemSlot.GetComponentInChildren<UIButton>();
        if (button != null)
        {
          UIForwardEvents evs = button.gameObject.AddComponent<UIForwardEvents>();
          evs.onDrag = true;
          evs.onPress = true;
          evs.onScroll = true;
          // Forwarding these events to the drag panel lets a drag that starts on a button still
          // scroll the list.
          evs.target = dragPanel.gameObject;
        }
      }
    }
  }

  public void Hide()
  {
    ClearSlots();

    transform.gameObject.SetActive(false);

    application.UI.Modal.m_bg.transform.GetChild(0).localPosition += Vector3.forward * 100;
  }

  private void ClearSlots()
  {
    m_slotsLists.Clear();
  }

  public void EnableInput(bool p_enable)
  {
    if (m_colliderDisableInput != null)
    {
      // The collider is on while input is off and off while input is on; with no collider
      // assigned, the call does nothing.
      m_colliderDisableInput.enabled = !p_enable;
    }
  }

  public void Close()
  {
    EnableInput(true);
    application.UI.Modal.ShowBuyGemsModal(false);
  }
}
