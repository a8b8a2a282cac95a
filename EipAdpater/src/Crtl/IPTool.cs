/*
 * Declares IPTool, which keeps four private integer parts and takes a string when constructed.
 */
namespace EipAdpater.Crtl
{
  public class IPTool
  {
    private int part1;
    private int part2;
    private int part3;
    private int part4;

    public IPTool(string ip)
    {
    }

    public void IPAdd()
    {
    }

    public override string ToString() => null;
  }
}
