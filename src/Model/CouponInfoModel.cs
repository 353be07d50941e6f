/*
 * Declares a model class that has no members.
 */
namespace CyroTo.Model
{
    public class CouponInfoModel
    {
    }
}
