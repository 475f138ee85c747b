/*
 * Models a face search reply: a CommonRsp subtype carrying an array of FaceSearchChildRes matches,
 * each with score, image, name, id and mobile as unchecked strings.
 */
namespace FaceDetect.YunDetect
{
  public class FaceSearchRes : CommonRsp
  {
    private string respCode_;
    private string respMsg_;
    private FaceSearchChildRes[] data_;
    /// <summary>
    /// Hides the inherited respCode and respMsg with separate fields, so values set through a
    /// CommonRsp reference are not read here, and vice versa.
    /// </summary>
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
    /// <summary>
    /// Stays null until assigned; nothing here orders the matches.
    /// </summary>
    public FaceSearchChildRes[] data
    {
      get
      {
        return this.data_;
      }
      set
      {
        this.data_ = value;
      }
    }
  }
  public class FaceSearchChildRes
  {
    private string score_;
    private string img_;
    private string name_;
    private string id_;
    private string mobile_;
    /// <summary>
    /// Held as a string, so any numeric comparison needs parsing first.
    /// </summary>
    public string score
    {
      get
      {
        return this.score_;
      }
      set
      {
        this.score_ = value;
      }
    }
    public string img
    {
      get
      {
        return this.img_;
      }
      set
      {
        this.img_ = value;
      }
    }
    public string name
    {
      get
      {
        return this.name_;
      }
      set
      {
        this.name_ = value;
      }
    }
    public string id
    {
      get
      {
        return this.id_;
      }
      set
      {
        this.id_ = value;
      }
    }
    public string mobile
    {
      get
      {
        return this.mobile_;
      }
      set
      {
        this.mobile_ = value;
      }
    }
  }
}
