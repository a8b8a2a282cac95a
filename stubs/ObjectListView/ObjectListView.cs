// Stand-in for the ObjectListView list-control library (outside code): the namespaces that
// EthercatSlave's DirectionComm.cs imports. Nothing from them is used.
namespace ObjectListView
{
}

namespace ObjectListView.Rendering
{
}
