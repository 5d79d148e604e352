/// <summary>
/// 可做透明度渐变的对象
/// </summary>
public interface IAlphaTweenTarget
{
    /// <summary>
    /// Alpha runs from 0 to 1.
    /// </summary>
    float GetAlpha();

    void SetAlpha(float value);
}
