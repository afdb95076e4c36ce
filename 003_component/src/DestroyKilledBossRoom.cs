/*
 * Removes a boss room on Start when the saved profile shows its boss already beaten. Start maps
 * the Boss field to one profile kill flag, and a separate check covers the octagon-and-rhomboid
 * rematch. The Destroy override adds the boss's bonus score before the base destroy runs.
 */
using UnityEngine;


public class DestroyKilledBossRoom : OmniverseEntity
{
    public CharacterType Boss;
    public bool KilledOctagonAndRhomboidSecondTime;

	void Start ()
    {
        // Each listed CharacterType reads its own Killed flag. Any other Boss value skips the
        // switch, leaving only the check below.
        switch (Boss)
        {
            case CharacterType.Slamworm:
                if (application.Controller.Profile.Data.KilledSlamWorm) Destroy();
                break;
            case CharacterType.AntQueen:
                if (application.Controller.Profile.Data.KilledAntQueen) Destroy();  
                break;
            case CharacterType.Crabdozer:
                if (application.Controller.Profile.Data.KilledCrabdozer) Destroy();
                break;
            case CharacterType.Octagon:
                if (application.Controller.Profile.Data.KilledOctagon) Destroy();
                break;
            case CharacterType.Rhomboid:
                if (application.Controller.Profile.Data.KilledRhomboid) Destroy();
                break;
            case CharacterType.Malware:
                if (application.Controller.Profile.Data.KilledMalware) Destroy();
                break;
            case CharacterType.AlternativeMalware:
                if (application.Controller.Profile.Data.KilledAlternativeMalware) Destroy();
                break;
            case CharacterType.Arachnoid:
                if (application.Controller.Profile.Data.KilledArachnoid) Destroy();
                break;
            case CharacterType.Psyphon:
                if (application.Controller.Profile.Data.KilledPsyphon) Destroy();
                break;
            case CharacterType.Khyber:
                if (application.Controller.Profile.Data.KilledKhyber) Destroy();
                break;
            case CharacterType.Mucillator:
                if (application.Controller.Profile.Data.KilledMucillator) Destroy();
                break;
            case CharacterType.Psychobos:
                if (application.Controller.Profile.Data.KilledPsychobos) Destroy();
                break;
        }

        // This runs whatever Boss is. A room flagged for the rematch is removed once
        // KilledOctagonAndRhomboid is set, even when its own boss flag is false.
        if (KilledOctagonAndRhomboidSecondTime && application.Controller.Profile.Data.KilledOctagonAndRhomboid) Destroy();
	}

    public override void Destroy()
    {
        AddBossScore();
        base.Destroy();
    }

    private void AddBossScore()
    {
        // The bonus is skipped when the current scene's level already has a saved score above
        // zero. A stored score of 0 lets the bonus through, and any positive score blocks it.
        if (application.Controller.Profile.Data.GetLevelScore(OmniverseApplication.ToLevelID(Application.loadedLevelName)) > 0) return;
        // The bonus is read from the CharacterActor resource keyed by Boss and added to the
        // running game score.
        application.Controller.Game.Score += application.Resource.Get<CharacterActor>(Boss).BonusScore;
    }
}
