/*
 * Creates and describes per-entity processors. For container entities, Create returns a
 * CaliContainerProcessor that already has its progress consumer set and has been initialised with
 * the entity. For any other type it returns null.
 */
using DbSetup.Migration.Data;

namespace DbSetup.Migration.Processor
{
	public abstract class EntityProcessorBase : ProcessorBase<Entity>
	{
		public static EntityProcessorBase Create(Entity entity, IProgressConsumer progress)
		{
			EntityProcessorBase result = null;

			if (entity.EntityType == EntityType.PrinterCaliContainer)
			{
				result = new CaliContainerProcessor();
			}
			else
			{
				return null;
			}
			result.ProgressConsumer = progress;
			result.Init(entity);
			return result;
		}

		public override string ToString()
		{
            return "Transfer " + Data?.ToString();
		}
	}
}
