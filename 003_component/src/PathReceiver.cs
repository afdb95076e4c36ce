/*
 * Input receiver whose handler interface declares no callbacks.
 */
using UnityEngine;


using jaldatec.system;

public partial class PathReceiver : InputReceiver<PathReceiver.IHandler>
{
    public interface IHandler { }
}
