/*
 * Holds optional day, month and year parts of an airing start date and narrows an anime sequence
 * to items whose StartDate matches every part that is set.
 */
using AwcHelper.BlazorShared.IComponents;
using AwcHelper.BlazorShared.Services;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AwcHelper.Shared.Models;

namespace AwcHelper.BlazorShared.Components
{
	public partial class BeganAiringComponent : IAnimeFilterComponent
	{
		[Inject] private DateValuesService dateValues { get; set; } = default!;
		public int? DayValue { get; private set; }
		public int? MonthValue { get; private set; }
		public int? YearValue { get; private set; }
		protected override async Task OnInitializedAsync()
		{
			Init();
			await base.OnInitializedAsync();
		}
		private void Init()
		{
			DayValue = null;
			MonthValue = null;
			YearValue = null;
		}
		public void ResetComponent()
		{
			Init();
			// InvokeAsync runs the re-render on the renderer's dispatcher, so a reset triggered
			// outside the component's own events still refreshes the UI.
			InvokeAsync(StateHasChanged);
		}
		/// <summary>
		/// Set parts combine as AND: MonthValue 4 with YearValue 2020 keeps only April 2020 starts.
		/// The filters run lazily and read the properties when enumerated.
		/// </summary>
		public IEnumerable<DomainAnime> FilterAnime(IEnumerable<DomainAnime> anime)
		{
			if (DayValue.HasValue)
				anime = anime.Where(a => a.StartDate.Day == DayValue);
			if (MonthValue.HasValue)
				anime = anime.Where(a => a.StartDate.Month == MonthValue);
			if (YearValue.HasValue)
				anime = anime.Where(a => a.StartDate.Year == YearValue);

			return anime;
		}
	}
}
