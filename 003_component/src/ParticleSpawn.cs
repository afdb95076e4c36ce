/*
 * Instantiates a particle prefab and finds its ParticleSystem on the root or a child. The copy is
 * placed at one transform's position with another's rotation, parented here and played. It is
 * destroyed one second after the system's duration.
 */
using UnityEngine;

public class ParticleSpawn : MonoBehaviour
{
	public void SpawnParticle(GameObject p_particle, Transform p_position, Transform p_rotation)
	{
		if(!p_particle) return;
		
		GameObject particleGo = Instantiate(p_particle) as GameObject;
        ParticleSystem particle = particleGo.GetComponent<ParticleSystem>();
        if(!particle) {
           particle = particleGo.GetComponentInChildren<ParticleSystem>();
        }

        if(!particle) {
            Debug.LogError("ParticleSpawn> Particle not found!");
            return;
        }

        particleGo.transform.position = p_position.position;
		// Before parenting, the copy is a root object, so localRotation equals its world rotation,
		// and reparenting keeps that world pose.
		particleGo.transform.localRotation = p_rotation.rotation;
		
		particleGo.transform.parent = this.transform;
        particle.Play();
		// For example, a 2 s system is removed after 3 s.
		Destroy(particleGo, particle.duration + 1.0f);
	}
}
