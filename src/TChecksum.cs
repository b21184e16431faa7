/*
 * Declares a hash subclass that adds nothing beyond THash's constructor.
 */
namespace ComponentAce.Encryption
{
internal class TChecksum : THash
{
  public TChecksum() : base() { }

}

}
