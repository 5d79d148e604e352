/*
 * Action kinds numbered from 1, so None is 1 and zero matches no member.
 */
namespace LanroVel
{
    public enum ActionType
    {
        None = 1,
        JumpUrl = 2,
        JumpVip = 3,
        JumpCategory = 4,
        JumpAlbum = 5,
        JumpMagzine = 6,
		JumpDetail = 7,
        JumpThirdParty = 8,
        BuyProduct = 9,
        JumpChooseCategory = 10
    }
}
