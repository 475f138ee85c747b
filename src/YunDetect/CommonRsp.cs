/*
 * Carries a reply's response code and message as two string properties that store and return their
 * fields unchecked.
 */
namespace FaceDetect.YunDetect
{
  public class CommonRsp
  {
    private string respCode_;
    private string respMsg_;
    public string respCode
    {
      get
      {
        return this.respCode_;
      }
      set
      {
        this.respCode_ = value;
      }
    }
    public string respMsg
    {
      get
      {
        return this.respMsg_;
      }
      set
      {
        this.respMsg_ = value;
      }
    }
  }
}
