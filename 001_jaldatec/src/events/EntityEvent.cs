/*
 * Event whose target property reads the base target cast to Entity, so a non-Entity target throws
 * on read.
 */
namespace jaldatec.events
{
	using jaldatec.component;
	
	public class EntityEvent : BaseEvent
	{
		new public Entity target
		{
			get
			{
				return (Entity)base.target;
			}
			set
			{
				base.target = value;
			}
		}
	}
}
