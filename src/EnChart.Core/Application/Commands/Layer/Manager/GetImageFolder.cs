using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Manager;

/// <summary>
/// イメージ保存フォルダ取得コマンド
/// </summary>
public record GetImageFolder : GetCommandBase<string>
{
    /// <summary>
    /// 対象コマンドのJSONプロパティ名定義
    /// </summary>
    public static class JsonProperty
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    /// <param name="context">作業コンテキスト</param>
    public override string ExecuteWithResult(IChartContext context) => context.LayerMgr.GetImageFolder();
}
