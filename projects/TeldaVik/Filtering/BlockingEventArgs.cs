/*
 * Event data for a blocked request: the reason, the domain, and optional extra text that defaults
 * to empty; all three are read-only after construction.
 */
namespace TeldaVik.Filtering
{
  using System;

  public class BlockingEventArgs : EventArgs
  {
    public BlockingEventArgs(BlockingReasons blockType, string domain, string extraInfo = "")
    {
      this.blockType = blockType;
      this.domain = domain;
      this.extraInfo = extraInfo;
    }
    public BlockingReasons blockType { get; private set; }
    public string domain { get; private set; }
    public string extraInfo { get; private set; }
  }
}
