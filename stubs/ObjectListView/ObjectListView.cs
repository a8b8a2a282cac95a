// Stand-in for the ObjectListView list-control library (outside code): its namespace, which
// EthercatSlave's DirectionComm.cs imports. Nothing from it is used.
namespace BrightIdeasSoftware
{
}
