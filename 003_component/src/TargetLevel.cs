/*
 * Keeps scene navigation state in static fields. Path lists the visited scenes with the source
 * scene last, read through From, and Target and Args describe the scene to load.
 */
using System.Collections.Generic;

public class TargetLevel
{
    #region Variables

    public static string Target;
    public static string Language;
    public static List<string> Args;
    public static List<string> Path;
    
    #endregion
    
    #region Constructors

    static TargetLevel()
    {
        TargetLevel.Path = new List<string>();
        TargetLevel.Args = new List<string>();
        
        TargetLevel.Target = string.Empty;
        // Seeding "root" keeps Path non-empty so From works before any navigation; From throws on
        // an empty Path.
        TargetLevel.Path.Add("root");
    }

    #endregion
    
    #region Public Properties

    public static string From{ get {
        return TargetLevel.Path[TargetLevel.Path.Count - 1];
    } }

    #endregion
    
    #region Public Methods

    /// <summary>
    /// Resets only Args and Target; Path and Language are kept.
    /// </summary>
    public static void Clear()
    {
        TargetLevel.Args.Clear();
        TargetLevel.Target = string.Empty;
    }

    #endregion
}
