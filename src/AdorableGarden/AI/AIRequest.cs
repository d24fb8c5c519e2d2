/*
 * Defines requests that tie a guest to a piece of work, either a crop order or taking an order. A
 * static factory gives each request a number from one shared counter.
 */
namespace Miraren.AdorableGarden.AI
{
    public abstract class AIRequest
    {
        public long requestInstanceId;
        /// <summary>
        /// Not set by the constructor, so it stays 0 until assigned.
        /// </summary>
        public long staffInstanceId;
        public long guestInstanceId;

        public AIRequest(long requestInstanceId, long guestInstanceId)
        {
            this.requestInstanceId = requestInstanceId;
            this.guestInstanceId = guestInstanceId;
        }
    }

    public class AIRequestCropOrder : AIRequest
    {
        public string cropTemplateId;

        public AIRequestCropOrder(long instanceId, long guestInstanceId, string cropTemplateId) : base(instanceId,
            guestInstanceId)
        {
            this.cropTemplateId = cropTemplateId;
        }
    }

    public static class AIRequestFactory
    {
        /// <summary>
        /// One counter is shared by both request kinds. Because of the pre-increment, the first id
        /// handed out is 2, and ids keep rising for the life of the process.
        /// </summary>
        private static long instanceId = 1L;

        public static AIRequestCropOrder CreateAIRequestCropOrder(long guestInstanceId, string cropTemplateId)
        {
            return new AIRequestCropOrder(++instanceId, guestInstanceId, cropTemplateId);
        }

        public static AIRequestTakeOrder CreateAIRequestTakeOrder(long guestInstanceId)
        {
            return new AIRequestTakeOrder(++instanceId, guestInstanceId);
        }
    }

    public class AIRequestTakeOrder : AIRequest
    {
        public AIRequestTakeOrder(long instanceId, long guestInstanceId) : base(instanceId, guestInstanceId)
        {
        }
    }
}
