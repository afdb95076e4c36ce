/*
 * Spawns a character of the chosen type where this object stands. OnAction marks a spawn as in
 * progress and schedules Spawn either after 0.5 seconds or after the delay of a spawn-egg effect
 * it creates here. While the spawn is in progress, Update keeps both player characters out of a
 * 1.5-unit radius. Spawn clears the flag, creates the character under the same parent and attaches
 * an enemy health bar.
 */
using UnityEngine;

    public class SpawnAction : GameAction
    {
        public CharacterType    Type;
        public bool             AutoDestroy;
        public float            spawnEggScale = 1.0f;
        public GameEntity       SpawnEgg;
        public bool             noSpawnEgg = false;
        public CharacterActor   Spawned;
        public bool             forceEnemyHpBar;
        private bool            spawning = false;

        public override void OnAction()
        {
            spawning = true;
            if (noSpawnEgg)
            {
                Utils.InvokeLater(0.5f, Spawn);
            }
            else
            {
                SpawnEgg = Instantiate(application.Game.Environment.Effect.SpawnEgg, this.transform.position, this.transform.rotation) as GameEntity;
                SpawnEgg.transform.parent = this.transform.parent;
                SpawnEgg.transform.localScale = Vector3.one * spawnEggScale;
                SpawnEffect spawnEffect = SpawnEgg.GetComponent<SpawnEffect>();
                // With no SpawnEffect on the egg, Spawn runs after 3 seconds.
                float wait = spawnEffect ? spawnEffect.Delay : 3.0f;
                Utils.InvokeLater(wait, Spawn);
            }
        }

        private void Update()
        {
            if (spawning)
            {
                application.Game.Player.Ben10.AvoidArea(this.transform.position, 1.5f);
                application.Game.Player.Rook.AvoidArea(this.transform.position, 1.5f);
            }
        }

        public void Spawn()
        {
            spawning = false;
            Spawned = GameObject.Instantiate(application.Resource.Get<CharacterActor>(Type)) as CharacterActor;
            Spawned.transform.parent = this.transform.parent;
            Spawned.transform.position = this.transform.position;
            Spawned.ResetMoveTarget();
            // The bar is skipped when there is no UI.
            if(application.UI != null)
            {
                application.UI.CreateEnemyBar(Spawned, forceEnemyHpBar);
            } 
        }

    }
