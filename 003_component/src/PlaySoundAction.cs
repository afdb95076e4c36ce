/*
 * Plays Sound on a local AudioSource when PlayLocally is set or the game's effect chain is
 * missing, adding the source if needed. Otherwise it plays Sound through the effect controller. A
 * Volume of zero or below means full volume there and leaves the local source's volume unchanged.
 */
using UnityEngine;

public class PlaySoundAction : GameAction
{
    public AudioClip Sound;
    public float Volume;
    public bool PlayLocally;
    public bool DestroyAfter = true;

    public override void OnAction()
    {
        if (!enabled)
        {
            return;
        }

        //if not running in the real game, play local sounds
        if (PlayLocally || application == null || application.Game == null || application.Game.Environment == null || application.Game.Environment.Effect == null)
        {
            if (audio == null)
            {
				DebugLog ("ADDED AUDIO!!!!!!!!!!!!!!!");
                gameObject.AddComponent<AudioSource>(); 
            }

            if (Volume > 0)
            {
                audio.volume = Volume;
            }

            audio.clip = Sound;
            audio.Play();	
            
            if (DestroyAfter)
            {
                // The whole object is removed once the clip's length has passed, so a 3-second
                // clip destroys it 3 s later.
                GameObject.Destroy(gameObject, audio.clip.length);
            }
        }
        else
        {
            //use the game sound controller to play this world sound.

            if (Volume > 0)
            {
                application.Game.Environment.Effect.PlaySound(Sound, Volume);
            }
            else
            {
                application.Game.Environment.Effect.PlaySound(Sound, 1f);
            }
        }
    }
}
