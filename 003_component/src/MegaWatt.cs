/*
 * Controls a character with an optional shield, two charge effect objects and a dash aura, each
 * toggled only when it is assigned. Start gives the shield its owner and hides both charges, and
 * entering Death hides them again.
 */
using UnityEngine;

public class MegaWatt : CharacterActor
{
    public Shield Shield;
    public float DashSpeed;

    public GameObject WeakCharge;
    public GameObject StrongCharge;

    public GameObject DashAura;

    private void Start()
    {
        if (Shield)
        {
            Shield.Owner = this;
        }

        ClearCharge();
    }

    public void ActivateShield(float p_duration)
    {
        if (Shield)
        {
            Shield.Activate();
            // The shield turns itself off after p_duration through the delayed DeactivateShield
            // call.
            Utils.InvokeLater(p_duration, DeactivateShield);
        }
    }

    public void DeactivateShield()
    {
        if (Shield)
        {
            Shield.Deactivate();
        }
    }

    public void ClearCharge()
    {
        if (WeakCharge)
        {
            WeakCharge.SetActive(false);
        }
        if (StrongCharge)
        {
            StrongCharge.SetActive(false);
        }
    }

    public void ChargeWeak()
    {
        if (WeakCharge)
        {
            WeakCharge.SetActive(true);
        }
    }

    public void BeginDash()
    {
        Speed = DashSpeed;

        if (DashAura)
        {
            DashAura.SetActive(true);
        }
    }

    public void EndDash()
    {
        // Speed goes back to 1, not to whatever value it held before BeginDash.
        Speed = 1f;

        if (DashAura)
        {
            DashAura.SetActive(false);
        }
    }

    public void ChargeStrong()
    {
        if (StrongCharge)
        {
            StrongCharge.SetActive(true);
        }
    }

    protected override void OnStateChange(CharacterState p_last, CharacterState p_state)
    {
        base.OnStateChange(p_last, p_state);

        switch (p_state)
        {
            case CharacterState.Death:
                ClearCharge();
                break;
        }
    }
}
