/*
 * A GameSparks timer advanced from outside by passing a tick count to Update.
 */
namespace GameSparks.Platforms{
    public interface IControlledTimer : IGameSparksTimer
    {
        void Update(long ticks);
    }
}
