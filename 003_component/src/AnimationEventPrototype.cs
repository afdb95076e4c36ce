/*
 * Helpers for an object with a legacy Animation component: pausing the default clip for a set
 * time, spawning a short-lived particle burst, folding Euler angles into positive degrees, and
 * cross-fading to another clip.
 */
using UnityEngine;
using jaldatec.events;
using jaldatec.system;

public class AnimationEventPrototype : MonoBehaviour {

    public void Freeze(float p_time)
    {
        Debug.Log("[" + animation.clip.name + "][" + p_time + "]");
        AnimationState state = animation[animation.clip.name];
        float normalizedSpeed = state.normalizedSpeed;
        state.normalizedSpeed = 0.0f;
        // The speed is read before it is zeroed so that the original value, the property name and
        // the delay can be handed to Timer.Set.
        jaldatec.system.Timer.Set(p_time,state, "normalizedSpeed", normalizedSpeed);
    }

    public void Emit(GameObject p_particle,Transform p_position, int p_count,float p_freeze_time,Vector3 p_dir)
    {
        Vector3 target = p_position.transform.position;
        GameObject particle = GameObject.Instantiate(p_particle) as GameObject;
        particle.transform.parent = transform;
        particle.transform.localRotation = p_position.rotation;
        particle.transform.position = target;
        particle.GetComponent<ParticleSystem>().Emit(p_count);
        // The copy is destroyed half a second after it is created.
        Destroy(particle,0.5f);
    }

    public float WrapAngle(float p_angle)
    {
        // Keeps only the fraction of a full turn in the magnitude: -30 gives 30/360, whose
        // fraction times 360 is 30, and the negative branch then returns 330; 370 gives 10.
        float angle = Mathf.Abs(p_angle)/360.0f;
        angle -= (int)angle;
        angle *= 360.0f;
        
        if(p_angle < 0)
        {
            return 360.0f - angle;
        }
        return angle;
    }

    public void WrapRotation(Transform p_target)
    {
        Vector3 angles = p_target.eulerAngles;
        angles.x = WrapAngle(angles.x);
        angles.y = WrapAngle(angles.y);
        angles.z = WrapAngle(angles.z);
        // Angles are read and written back in world space.
        p_target.eulerAngles = angles;
    }


    public void PlayAnimation(AnimationClip p_clip)
    {
        // The cross-fade takes 0.1 seconds and stops every other playing clip.
        animation.CrossFade(p_clip.name, 0.1f,PlayMode.StopAll);
    }
	
}
