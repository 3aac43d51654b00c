/// <summary>
/// 複数の読み込みを扱う補助.
/// </summary>
public interface IMultipleLoadHelper
{
}
