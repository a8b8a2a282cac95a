// ICommApi.cs imports the suite's top-level Common namespace; nothing of it is used here.
namespace Common
{
}
