/*
 * Common contract through which every kind of platform action is handled.
 */
using Com.Zenretec.Platform.Protobuf.Dto.Output;

namespace SubPlugin.Action.Handlers.Interfaces
{
    public interface IActionHandler
    {
        void Handle(PlatformActionOutDtoV1 action);
    }
}
