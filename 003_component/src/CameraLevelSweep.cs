/*
 * Plays a camera flyover of the level's rooms, then hands the camera back. Start builds the room
 * list, from the inspector entries or from every RoomEntity in shuffled order, and can size
 * Duration from the narrator clip. DoSweep slides the camera across each room in turn, spawns that
 * room's wave actors for show, and fades out at the end of each leg. Cleanup runs at the end of
 * DoSweep or through Skip. It destroys the spawned actors, restores the follow settings and
 * position saved at sweep start, re-enables the entrance SceneClip that Awake disabled, and fades
 * in.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;


[AddComponentMenu("Game/Omniverse/CameraLevelSweep")]
public class CameraLevelSweep : OmniverseEntity {

    [Serializable]
    public class RoomEntry {
        public Transform room;
        public Vector3 direction;
        public float fadeTime = -1;
    }

    public PlaySoundAction NarratorAction;

    public float SweepDistance = 25;
    
    public float Duration;
    public List<RoomEntry> RoomsToSweep;

    List<GameObject> m_temporaryStuff = new List<GameObject>();

    Vector3 m_startPosition;
    float m_startDistance;
    float m_startDamping;
    /// <summary>
    /// Set only when Start builds the list from the scene's RoomEntity objects.
    /// </summary>
    bool m_autogenRoomList = false;

    void Awake() {
        var sceneClip = application.Game.Trigger.transform.FindChild("entrance").GetComponentInChildren<SceneClip>();
        sceneClip.enabled = false; 
    }


    void Start() {


        if( RoomsToSweep == null ) {
            RoomsToSweep = new List<RoomEntry>();
        }

        for( int i = 0; i < RoomsToSweep.Count; i++ ) {

            Transform room = RoomsToSweep[i].room;
            // Each listed room is replaced by a new empty object with the same parent and local
            // position. The sweep flies to the room's spot, but DoSweep's collider, wave and boss
            // lookups then run on this empty object.
            Transform sweepTransform = new GameObject( "_cameraSweepProxy for " + room.name ).transform;
            sweepTransform.parent = room.parent;
            sweepTransform.localPosition = room.localPosition;
            RoomsToSweep[i].room = sweepTransform;
        }

        if( RoomsToSweep.Count == 0 ) {
            m_autogenRoomList = true;
            var rooms = GameObject.FindObjectsOfType( typeof( RoomEntity ) );

            foreach( RoomEntity r in rooms ) {
                RoomEntry re = new RoomEntry();
                re.room = r.transform;
                // Integer Random.Range excludes 4, so the direction is forward turned by 0, 90,
                // 180 or 270 degrees about the up axis.
                re.direction = Quaternion.AngleAxis( 90 * UnityEngine.Random.Range( 0, 4 ), Vector3.up ) * Vector3.forward;
                RoomsToSweep.Add( re );
            }
            Utils.Shuffle( RoomsToSweep );
        }

        if( NarratorAction != null && Duration < 0.1f ) {
            // Example: a 10 second narration gives a 10.8 second sweep.
            Duration = NarratorAction.Sound.length + 0.8f;
        }

        StartCoroutine( DoSweep() );

    }

    IEnumerator DoSweep() {
        
        
        RoomsToSweep.RemoveAll( (obj) => {
            return obj == null;
        } );        

        int n_rooms = RoomsToSweep.Count;

        if( m_autogenRoomList ) {
            // Generated lists preview at most three rooms.
            n_rooms = Mathf.Min( 3, RoomsToSweep.Count );
        }

        var followPlayer = GetComponent<FollowPlayerBehaviour>();
        m_startPosition = transform.position;
        m_startDistance = followPlayer.StartDistance;
        m_startDamping = followPlayer.DistanceDamping;
        followPlayer.StartDistance = SweepDistance;
        followPlayer.DistanceDamping = 100;

        // Slots whose room is null are filled from the end of the list, working backwards.
        int nextAltRoom = RoomsToSweep.Count - 1;

        for( int i = 0; i < n_rooms; i++ ) {
            Transform room = RoomsToSweep[i].room;

            while( room == null ) {
                room = RoomsToSweep[nextAltRoom].room;
                nextAltRoom--;
            }
            
            bool isBoss = false;
            if(room.GetComponentInChildren<DestroyKilledBossRoom>() != null) {
                isBoss = true;
            }

            float lastFadeSpeed = TransitionControllerNGUI.instance.FadeSpeed;
            if( RoomsToSweep[i].fadeTime > 0 ) {
                TransitionControllerNGUI.instance.FadeSpeed = 1f/RoomsToSweep[i].fadeTime;
            }

            Vector3 center = room.transform.position;
            if( room.collider ) {
                center += (room.collider as BoxCollider).center;
            }

            WaveAction wave = room.GetComponentInChildren<WaveAction>();

            SpawnAction[] spawns = null;
            // Boss rooms get no preview actors. In other rooms every SpawnAction under the wave
            // spawns now, and its PlaySoundAction components are removed so the preview stays
            // silent. Each spawned actor is queued for destruction in Cleanup.
            if( !isBoss && wave ) {
                spawns = wave.GetComponentsInChildren<SpawnAction>();

                foreach( var spawn in spawns ) {
                    spawn.Spawn();

                    foreach( var sound in spawn.Spawned.GetComponentsInChildren<PlaySoundAction>() ) {
                        GameObject.Destroy( sound );
                    }

                    m_temporaryStuff.Add( spawn.Spawned.gameObject );

                    //for clarity we may want to face the actors towards the center, this might be too distracting for the player though
                    spawn.Spawned.transform.LookAt( center, Vector3.up );
                }
            }

            // Example: Duration 12 over 3 rooms gives 4 second legs. With FadeSpeed 2 the fade
            // takes 0.5 seconds, so the camera travels 3.5 seconds and then fades out during the
            // last 0.5. Over the whole leg it moves from 5 units before the center to 5 units past
            // it.
            float stepTime = Duration / n_rooms;
            float fadeTime = 1f/TransitionControllerNGUI.instance.FadeSpeed;
            float span = 5;

            Vector3 sweepStartPosition = center - span * RoomsToSweep[i].direction;
            Vector3 sweepEndPosition = center + span * RoomsToSweep[i].direction;

            transform.position = sweepStartPosition;
            iTween.MoveTo( this.gameObject, iTween.Hash( "position", sweepEndPosition, "time", stepTime, "easetype", iTween.EaseType.linear ) );

            yield return new WaitForSeconds( stepTime - fadeTime );
            TransitionControllerNGUI.FadeOut();
            yield return new WaitForSeconds( fadeTime );
            TransitionControllerNGUI.instance.FadeSpeed = lastFadeSpeed;

            // The last leg stays faded out, and Cleanup fades in once the camera is back in place.
            if( i < n_rooms - 1 ) {
                TransitionControllerNGUI.FadeIn();
            }
        }
        
        Cleanup();
    }

    void Cleanup() {

        foreach( var go in m_temporaryStuff ) {
            GameObject.Destroy( go );
        }

        var sceneClip = application.Game.Trigger.transform.FindChild("entrance").GetComponentInChildren<SceneClip>();
        sceneClip.enabled = true;


        // Stopping the tween first keeps an unfinished MoveTo, as after Skip, from pulling the
        // camera away from the restored position.
        iTween.Stop( this.gameObject );
        var followPlayer = GetComponent<FollowPlayerBehaviour>();
        transform.position = m_startPosition;
        followPlayer.StartDistance = m_startDistance;
        followPlayer.DistanceDamping = m_startDamping;
        TransitionControllerNGUI.instance.FadeSpeed = 1;
        TransitionControllerNGUI.FadeIn();

        {
            // Deactivates every RhomboidActor and KhyberActor under any WaveAction in the scene,
            // not only the preview spawns.
            var waves = FindObjectsOfType( typeof( WaveAction ) );

            foreach( WaveAction w in waves ) {
                foreach( RhomboidActor ra in w.GetComponentsInChildren<RhomboidActor>() ) {
                    ra.gameObject.SetActive( false );
                }
                foreach( KhyberActor ka in w.GetComponentsInChildren<KhyberActor>()) {
                    ka.gameObject.SetActive( false );
                }
            }
        }
    }

    IEnumerator DoSkip() {
        // Waits out any fade in progress. If the screen is fully faded in, fades out and waits one
        // fade length (1/FadeSpeed seconds) before cleaning up.
        while (TransitionControllerNGUI.IsFading ) {
            yield return null;
        }

        if( TransitionControllerNGUI.IsFadeInFinished() ) {
            TransitionControllerNGUI.FadeOut();
            yield return new WaitForSeconds( 1.0f / TransitionControllerNGUI.instance.FadeSpeed );
        }
        
        Cleanup();

        yield break;
    }

    public void Skip() {
        // Stopping all coroutines ends DoSweep mid-leg, so its own Cleanup call never runs and
        // DoSkip's takes its place.
        StopAllCoroutines();
        StartCoroutine( DoSkip() );
    }
}
