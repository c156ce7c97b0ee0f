using AwcHelper.BlazorShared.IComponents;
using AwcHelper.Shared.Models;
using Microsoft.AspNetCore.Components;

namespace AwcHelper.BlazorShared.Components;
/// <summary>
/// Component for date range filtering
/// </summary>
public partial class BeganAiringBetweenComponent : IAnimeFilterComponent
{
	/// <summary>
	/// Service for getting the needed values for years
	/// </summary>
	[Inject]
	private Services.DateValuesService dateValues { get; set; }
	/// <summary>
	/// Chosen minimum year
	/// </summary>
	public int? FromYearValue { get; private set; }
	/// <summary>
	/// Chosen maximum year
	/// </summary>
	public int? ToYearValue { get; private set; }
	/// <summary>
	/// Reference to the "from" select so that it can be reset
	/// </summary>
	private MudBlazor.MudSelect<int?> FromSelect { get; set; }
	/// <summary>
	/// Reference to the "to" select so that it can be reset
	/// </summary>
	private MudBlazor.MudSelect<int?> ToSelect { get; set; }
	/// <inheritdoc/>
	protected override async Task OnInitializedAsync()
	{
		Init();
		await base.OnInitializedAsync();
	}
	/// <summary>
	/// Initializes the values
	/// </summary>
	private void Init()
	{
		FromYearValue = null;
		ToYearValue = null;
	}
	/// <inheritdoc/>
	public void ResetComponent()
	{
		// Validation is cleared first so no "invalid range" message remains once the values are
		// null.
		ResetValidations();
		Init();
		// Goes through InvokeAsync because a reset may be called from outside the renderer's
		// context.
		InvokeAsync(StateHasChanged);
	}
	
	/// <inheritdoc/>
	public IEnumerable<DomainAnime> FilterAnime(IEnumerable<DomainAnime> anime)
	{
		if (FromYearValue != null)
		{
			// Both bounds are inclusive, so From 2010 and To 2010 keep only titles that started in
			// 2010.
			anime = anime.Where(a => a.StartDate.Year >= FromYearValue);
		}
		if (ToYearValue != null)
		{
			anime = anime.Where(a => a.StartDate.Year <= ToYearValue);
		}
		return anime;
	}
	/// <summary>
	/// Validates the value of the selects
	/// </summary>
	/// <param name="value">Value of the select (unused)</param>
	/// <returns>The error message, or null if valid</returns>
	private string? ValidateRange(int? value)
	{
		// An open end is not an error: with either year unset the range is unbounded on that side.
		if (FromYearValue == null || ToYearValue == null)
		{
			return null;
		}
		if (FromYearValue > ToYearValue)
		{
			return "invalid range";
		}
		// Both years are set and in order here, so the error left on the other select by an
		// earlier bad pair is cleared too; each select validates only itself.
		ResetValidations();
		return null;
	}
	/// <summary>
	/// Resets the validations for the selects
	/// </summary>
	private void ResetValidations()
	{
		FromSelect.ResetValidation();
		ToSelect.ResetValidation();
	}
}
