/*
 * Seven clarity button kinds, implicitly numbered 0 (automatic) to 6 (4K).
 */
using UnityEngine;

/// <summary>
/// 清晰度按钮类型
/// </summary>
public enum RateButtonType
{
    ButtonAutomatic,
    ButtonFluent,
    ButtonSD,
    ButtonHD,
    ButtonSuperD,
    Button2K,
    Button4K
}
