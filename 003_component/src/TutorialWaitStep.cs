/*
 * Waits for time to pass, for a key from InputList, or for both, depending on the bits of Mode:
 * Time (1), Input (2), or TimeInput (3), which completes on whichever comes first. It registers
 * with Activity on execute and unregisters on complete, and OnUpdate checks input before the
 * timer.
 */
using System.Collections.Generic;
using UnityEngine;
using jaldatec.system;

    public class TutorialWaitStep : TutorialStep, IUpdateable
    {
        public enum ModeFlag
        {
            Time = 1,
            Input = 2,
            TimeInput = 3,
        }

        public ModeFlag Mode = ModeFlag.Time;

        public float Duration;
        public List<KeyCode> InputList;

        public bool ActAsButton;
        private bool m_wasDown = false;

        public override void OnExecute()
        {
            jaldatec.system.Activity.Add(this);
        }

        public override void OnComplete()
        {
            jaldatec.system.Activity.Remove(this);
        }

        public void OnUpdate()
        {
            if ((Mode & ModeFlag.Input) != 0)
            {
                for (int i = 0; i < InputList.Count; i++)
                {
                    // With ActAsButton, Mouse0 completes the step only on a press followed by a
                    // release, and it passes OnPress messages to whatever UI collider lies under
                    // the tooltip balloon.
                    if (ActAsButton && InputList[i] == KeyCode.Mouse0)
                    {
                        RaycastHit hit = new RaycastHit();
                        bool hitBaloonA = false;
                        
                        if (TooltipBaloon.Instance)
                        {
                           Vector3 pos = TooltipBaloon.Instance.transform.position;
                           // The ray starts just beyond the balloon's blocker along +z and casts
                           // forward on the UI camera's layers, so the blocker itself is not hit.
                           pos.z = TooltipBaloon.Instance.transform.parent.FindChild("blocker").position.z + 0.001f;
                           
                           hitBaloonA = Physics.Raycast(new Ray(
                                pos,
                                 Vector3.forward), out hit, Mathf.Infinity, UICamera.mainCamera.cullingMask);
                        }

                        if (Input.GetKeyDown(InputList[i]))
                        {
                            // The press is remembered, so a release on its own, such as one ending
                            // a press made before the step began, does not complete the step.
                            m_wasDown = true;
                            if(hitBaloonA) hit.collider.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                        }else if(m_wasDown && Input.GetKeyUp(InputList[i]))
                        {
                            if (hitBaloonA) hit.collider.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                            Complete();
                            return;
                        }

                    }else if (Input.GetKeyDown(InputList[i]))
                    {
                        Complete();
                        return;
                    } 
                }
            }
            // A Duration of zero or less never completes by time; the count is clamped to 0 when
            // it runs out.
            if (Duration > 0 && (Mode & ModeFlag.Time) != 0)
            {
                Duration -= Time.deltaTime;
                if (Duration <= 0)
                {
                    Duration = 0f;
                    Complete();
                }
            }
        }
    }
