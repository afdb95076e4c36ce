/*
 * Drives a door through the Open, Closed and Locked states, enabling BlockingCollider when it
 * leaves Open and playing one animation per transition. Locking an open door or opening a locked
 * one passes through Closed and sets a flag. Update clears that flag once no animation is playing
 * and repeats the call that set it. Lock does nothing until Ready is true.
 */
using UnityEngine;

public class DoorEntity : GameEntity
{
    public AnimationClip OpenAnimation;
    public AnimationClip CloseAnimation;
    public AnimationClip LockAnimation;
    public AnimationClip UnlockAnimation;
    public Collider BlockingCollider;

    public enum States
    {
        Open,
        Closed,
        Locked
    }

    private States m_state;
    public States StartingState;

    private bool m_closingAndLocking;
    private bool m_unlockingToOpen;

    public bool Ready;
    
    private void Start()
    {
        // Starting from Open with the collider off lets Close or Lock below run instead of
        // returning early. A Locked start needs Ready to be true already, or the door stays open.
        m_state = States.Open;
        BlockingCollider.enabled = false;

        switch (StartingState)
        {
            case States.Closed:
                Close();
                break;
            case States.Locked:
                Lock();
                break;
        }
    }

    public void Open()
    {
        if (m_state == States.Open) return;
        if (m_state == States.Locked)
        {
            m_unlockingToOpen = true;
            Unlock();
        }

        m_state = States.Open;
        BlockingCollider.enabled = false;
        PlayAnimation(OpenAnimation);
    }

    public void Close()
    {
        if (m_state == States.Closed) return;
        m_state = States.Closed;
        BlockingCollider.enabled = true;
        PlayAnimation(CloseAnimation);
    }

    public void Lock()
    {
        if (!Ready) return;
        
        if (m_state == States.Locked) return;
        if (m_state == States.Open)
        {
            m_closingAndLocking = true;
            Close();
        }
        m_state = States.Locked;
        PlayAnimation(LockAnimation);
    }

    public void Unlock()
    {
        if (m_state != States.Locked) return;
        m_state = States.Closed;
        PlayAnimation(UnlockAnimation);
    }

    private void Update()
    {
        // Pending flags wait until the current animation has finished.
        if (IsAnimationPlaying()) return;

        if (m_closingAndLocking)
        {
            m_closingAndLocking = false;
            Lock();
        }

        if (m_unlockingToOpen)
        {
            m_unlockingToOpen = false;
            Open();
        }
    }
}
