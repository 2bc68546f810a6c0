/*
 * Provides operations on a single object that route through that object's repository: saving it as
 * XML and comparing one property value with another object's.
 */
using System;

namespace PribeDex
{
  public static class IDObjectExtensions
  {   
    public static bool WriteXml(this IDObject obj, string fileName)
    {
      if (obj == null || obj.Repository == null)
        return false;

      return obj.Repository.WriteXml(fileName, obj);
    }
   

    // Assumes we have same object structure in both objects!
    public static DChangeValue SinglePropertyValueDifference(this IDObject self, IDObject other, IDProp prop, Func<object, object, bool> equals)
    {
      // Each side takes the single target of prop, with Guid.Empty when there are none or several,
      // and reads its text. Two texts are judged by equals, or give Unknown when no function is
      // given. Two missing texts give Match and one missing gives Unknown, while "4" against "4"
      // under string equality gives Match.
      if (self.Repository == null || other.Repository == null)
        return DChangeValue.Unknown;

      var selfGuid = self.Repository.GetProperty(self.Id, prop);
      var otherGuid = other.Repository.GetProperty(other.Id, prop);

      string selfText = self.Repository.GetObjectValue(selfGuid);
      string otherText = other.Repository.GetObjectValue(otherGuid);

      if (selfText != null && otherText != null) {
        if (equals == null)
          return DChangeValue.Unknown;
        if (equals(selfText, otherText))
          return DChangeValue.Match;
        else
          return DChangeValue.Changed;
      }
      else if (selfText == null && otherText == null)
        return DChangeValue.Match; // strange but true, no value is matching no value
      else
        return DChangeValue.Unknown;
    }
  }
}
