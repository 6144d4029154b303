/*
 * Orders FacebookUserInfo objects by score, highest first, for non-generic sorting.
 */
using System.Collections;

class UserComparer : IComparer
{
    #region IComparer Members

    public int Compare(object x, object y)
    {
        return ((FacebookUserInfo)y).score - ((FacebookUserInfo)x).score;
    }

    #endregion
}
