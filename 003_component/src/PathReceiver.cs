using UnityEngine;


using jaldatec.system;
using jaldatec.core.message;

public partial class PathReceiver : InputReceiver<PathReceiver.IHandler>
{
}
