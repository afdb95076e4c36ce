/*
 * Spawns the player actor of the chosen type at this transform, and sets PlayerSpawned only when
 * that actor is a Ben10Actor.
 */
using UnityEngine;
    public class SpawnPlayerAction : GameAction
    {
        public CharacterType Player;

        public override void OnAction()
        {
            PlayerActor actor = application.Game.GetActor(Player);
            application.Game.Spawn(actor, this.transform);
            if (actor is Ben10Actor)
            {
                application.Game.PlayerSpawned = true;
            }
        }

    }
