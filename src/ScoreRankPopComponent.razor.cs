/*
 * Renders a MudBlazor grid of numeric inputs and direction selects for score, rank, popularity and
 * favorites, then uses the chosen values to filter a sequence of DomainAnime. Each input writes
 * back into a public property through an EventCallback, and FilterAnime reads those properties to
 * chain one Where clause per filled value. A warning popover appears when a rank or popularity
 * select opens and hides when it closes, unless the user has dismissed it with its close icon.
 * Init supplies the defaults both on first initialization and on ResetComponent.
 */
namespace AwcHelper.BlazorShared.Components
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using AwcHelper.BlazorShared.IComponents;
    using AwcHelper.Shared.Models;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using MudBlazor;

    public class ScoreRankPopComponent : ComponentBase, IAnimeFilterComponent
    {
        /// <summary>
        /// Bound to the popover's Open attribute, so it decides whether the rank/popularity warning
        /// is visible on the next render.
        /// </summary>
        private bool _showAlert;
        /// <summary>
        /// Once set, ShowAlert stops reopening the warning for the life of this instance; Init does
        /// not clear it, so a reset keeps the dismissal.
        /// </summary>
        private bool _closedAlready;

        public string ScoreCompare { get; private set; }

        public string RankCompare { get; private set; }

        public string PopularityCompare { get; private set; }

        public string FavoritesCompare { get; private set; }

        /// <summary>
        /// Null means "no score filter"; FilterAnime skips any criterion whose value is null.
        /// </summary>
        public double? Score { get; private set; }

        public int? Rank { get; private set; }

        public int? Popularity { get; private set; }

        public int? Favorites { get; private set; }

        /// <summary>
        /// Builds the layout of the filter panel.
        /// </summary>
        /// <param name="builder">The render tree builder.</param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "Justify", Justify.SpaceBetween);
            builder.AddAttribute(2, "Style", "width:100% !important");
            builder.AddAttribute(3, "Class", "pa-0 ma-0");
            // Header chip, score pair, an inner grid holding rank, warning popover and popularity,
            // then the favorites pair, rendered in that order.
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudChip<string>>(5);
                grid.AddAttribute(6, "Label", true);
                grid.AddAttribute(7, "Size", Size.Large);
                grid.AddAttribute(8, "Color", Color.Primary);
                grid.AddAttribute(9, "Style", " width:100% !important");
                grid.AddAttribute(10, "Class", "pointer-events-none ma-0");
                grid.AddAttribute(11, "ChildContent", (RenderFragment)(chip => chip.AddContent(12, "Score, Rank and popularity")));
                grid.CloseComponent();

                // Each helper call takes one sequence number here and opens its own region, so the
                // numbers used inside the helpers do not collide with these.
                this.AddNumericItem<double?>(grid, 13, "Score", 0d, this.Score, value => this.Score = value);
                this.AddCompareItem(grid, 14, this.ScoreCompare, value => this.ScoreCompare = value, this.ScoreOptions, false);

                grid.OpenComponent<MudGrid>(15);
                grid.AddAttribute(16, "Justify", Justify.SpaceBetween);
                grid.AddAttribute(17, "Style", "width:100% !important");
                grid.AddAttribute(18, "Class", "pa-0 ma-0");
                grid.AddAttribute(19, "ChildContent", (RenderFragment)(inner =>
                {
                    this.AddNumericItem<int?>(inner, 20, "Rank", 0, this.Rank, value => this.Rank = value);
                    this.AddCompareItem(inner, 21, this.RankCompare, value => this.RankCompare = value, this.RankPopOptions, true);

                    // Placed between the rank and popularity pairs so it sits beside the selects
                    // that trigger it; it only shows while _showAlert is true.
                    inner.OpenComponent<MudPopover>(22);
                    inner.AddAttribute(23, "OverflowBehavior", OverflowBehavior.FlipAlways);
                    inner.AddAttribute(24, "Class", "pa-1 ma-0 ml-2");
                    inner.AddAttribute(25, "Open", this._showAlert);
                    inner.AddAttribute(26, "Duration", 350d);
                    inner.AddAttribute(27, "Delay", 100d);
                    inner.AddAttribute(28, "AnchorOrigin", Origin.CenterRight);
                    inner.AddAttribute(29, "TransformOrigin", Origin.CenterLeft);
                    inner.AddAttribute(30, "Fixed", true);
                    inner.AddAttribute(31, "ChildContent", (RenderFragment)(popover =>
                    {
                        popover.OpenComponent<MudAlert>(32);
                        popover.AddAttribute(33, "Class", "pa-0 pl-1 ma-0");
                        popover.AddAttribute(34, "ShowCloseIcon", true);
                        // Dismissing through the close icon sets the permanent flag as well as
                        // hiding the popover, unlike a plain select close.
                        popover.AddAttribute(35, "CloseIconClicked", EventCallback.Factory.Create<MudAlert>(this, this.CloseAndDontShowAgain));
                        popover.AddAttribute(36, "Severity", Severity.Warning);
                        popover.AddAttribute(37, "Variant", Variant.Outlined);
                        popover.AddAttribute(38, "Dense", true);
                        popover.AddAttribute(39, "Style", "margin:6px 0px 0px 0px; max-width: 300px");
                        popover.AddAttribute(40, "ChildContent", (RenderFragment)(alert => alert.AddContent(41, "Keep in mind that a 'lower' popularity/rank means a higher number and vice versa. E.g. popularity of 700 or lower means 700, 701, 702 etc.")));
                        popover.CloseComponent();
                    }));
                    inner.CloseComponent();

                    this.AddNumericItem<int?>(inner, 42, "Popularity", 0, this.Popularity, value => this.Popularity = value);
                    this.AddCompareItem(inner, 43, this.PopularityCompare, value => this.PopularityCompare = value, this.RankPopOptions, true);
                }));
                grid.CloseComponent();

                this.AddNumericItem<int?>(grid, 44, "Favorites", 0, this.Favorites, value => this.Favorites = value);
                this.AddCompareItem(grid, 45, this.FavoritesCompare, value => this.FavoritesCompare = value, this.FavoriteOptions, false);
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Adds a grid item holding a numeric input.
        /// </summary>
        private void AddNumericItem<T>(RenderTreeBuilder builder, int sequence, string label, T min, T value, Action<T> setValue)
        {
            // The region gives this call a private sequence space, which lets the score, rank,
            // popularity and favorites items all reuse sequence numbers 0 to 13.
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudItem>(0);
            builder.AddAttribute(1, "xs", 6);
            builder.AddAttribute(2, "Class", "ma-0");
            builder.AddAttribute(3, "Style", "padding:6px 2px 0px 0px");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudNumericField<T>>(5);
                item.AddAttribute(6, "Margin", Margin.Dense);
                item.AddAttribute(7, "Label", label);
                item.AddAttribute(8, "Variant", Variant.Outlined);
                // Min is 0 for every field, so negative values are not offered.
                item.AddAttribute(9, "Min", min);
                item.AddAttribute(10, "HideSpinButtons", true);
                item.AddAttribute(11, "MaxLength", 4);
                item.AddAttribute(12, "Value", value);
                // The callback runs the setter lambda, which assigns the property; because the
                // receiver is this component, Blazor then re-renders it.
                item.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<T>(this, setValue));
                item.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Adds a grid item holding a select for the comparison direction.
        /// </summary>
        private void AddCompareItem(RenderTreeBuilder builder, int sequence, string value, Action<string> setValue, string[] options, bool showAlertOnOpen)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudItem>(0);
            builder.AddAttribute(1, "xs", 6);
            builder.AddAttribute(2, "Class", "ma-0");
            builder.AddAttribute(3, "Style", "padding:6px 0px 0px 2px");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudSelect<string>>(5);
                // Only the rank and popularity selects pass true, so only they drive the warning
                // popover.
                if (showAlertOnOpen)
                {
                    item.AddAttribute(6, "OnOpen", EventCallback.Factory.Create(this, this.ShowAlert));
                    item.AddAttribute(7, "OnClose", EventCallback.Factory.Create(this, this.CloseAlert));
                }

                item.AddAttribute(8, "Dense", true);
                item.AddAttribute(9, "Margin", Margin.Dense);
                item.AddAttribute(10, "Variant", Variant.Outlined);
                item.AddAttribute(11, "Clearable", false);
                item.AddAttribute(12, "AnchorOrigin", Origin.BottomCenter);
                item.AddAttribute(13, "Value", value);
                item.AddAttribute(14, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
                item.AddAttribute(15, "ChildContent", (RenderFragment)(list =>
                {
                    // Reusing sequence 16 for every option is valid inside a loop, and the array
                    // order becomes the listed order, so index 0 appears first.
                    foreach (string option in options)
                    {
                        list.OpenComponent<MudSelectItem<string>>(16);
                        list.AddAttribute(17, "Value", option);
                        list.CloseComponent();
                    }
                }));
                item.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        protected override async Task OnInitializedAsync()
        {
            // Defaults are set before the base call, so the first render already shows a selected
            // direction in every select.
            this.Init();
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Initial Setup.
        /// </summary>
        private void Init()
        {
            // Index 0 of each options array is the default, and FilterAnime also treats index 0 as
            // the branch selector, so defaults and filtering stay in step.
            ScoreCompare = this.ScoreOptions[0];
            RankCompare = this.RankPopOptions[0];
            PopularityCompare = this.RankPopOptions[0];
            FavoritesCompare = FavoriteOptions[0];
            // Clearing the values makes FilterAnime return its input unchanged.
            this.Score = null;
            this.Rank = null;
            this.Popularity = null;
            this.Favorites = null;
        }

        /// <summary>
        /// Resets all filter to default so it doesn't filter
        /// anything.
        /// Should leave anime sorted by default methods.
        /// </summary>
        public void ResetComponent()
        {
            // Init clears the values and restores the directions, and InvokeAsync queues
            // StateHasChanged on the renderer's context so the inputs show the defaults; the
            // returned task is not awaited.
            this.Init();

            // redraw component
            this.InvokeAsync(this.StateHasChanged);
        }

        /// <summary>
        /// Field initializers run before any lifecycle method, so these arrays are filled by the
        /// time Init reads them.
        /// </summary>
        private string[] ScoreOptions = { "or above", "or below" };
        private string[] RankPopOptions = { "or higher", "or lower" };
        private string[] FavoriteOptions = { "or more", "or less" };

        /// <summary>
        /// Filters an IEnumerable of DomainAnime based on the properties of this.
        /// </summary>
        /// <param name="anime">Anime to Filter.</param>
        /// <returns>Filtered list of Anime.</returns>
        public IEnumerable<DomainAnime> FilterAnime(IEnumerable<DomainAnime> anime)
        {
            // Score "or above" 7.5 keeps Mean >= 7.5 and "or below" keeps Mean <= 7.5; any
            // direction string other than index 0 falls through to the second branch.
            if (Score != null) {
                if (ScoreCompare == ScoreOptions[0])
                {
                    // Where is deferred and the lambda reads the Score property, so the threshold
                    // used is the one current when the result is enumerated, while the branch was
                    // fixed at this call.
                    anime = anime.Where((DomainAnime a) => a.Mean >= Score);
                }
                else
                {
                    anime = anime.Where((DomainAnime a) => a.Mean <= Score);
                }
            }
            if (Rank != null)
            {
                // Rank and popularity count upward from the best entry, so "or higher" means a
                // smaller or equal number.
                if (RankCompare == RankPopOptions[0])
                {
                    // Rank 100 "or higher" keeps ranks 1 to 100; "or lower" keeps 100, 101 and
                    // onward.
                    anime = anime.Where((DomainAnime a) => a.Rank <= Rank);
                }
                else
                {
                    anime = anime.Where((DomainAnime a) => a.Rank >= Rank);
                }
            }
            if (Popularity != null)
            {
                if (PopularityCompare == RankPopOptions[0])
                {
                    anime = anime.Where((DomainAnime a) => a.Popularity <= Popularity);
                }
                else
                {
                    anime = anime.Where((DomainAnime a) => a.Popularity >= Popularity);
                }
            }
            if (Favorites != null)
            {
                // Favorites compare like score: "or more" 500 keeps Favorites >= 500.
                if (FavoritesCompare == FavoriteOptions[0])
                {
                    anime = anime.Where((DomainAnime a) => a.Favorites >= Favorites);
                }
                else
                {
                    anime = anime.Where((DomainAnime a) => a.Favorites <= Favorites);
                }
            }

            // Filters combine with AND, so an anime must pass every non-null criterion; with all
            // values null the sequence comes back untouched.
            return anime;
        }

        /// <summary>
        /// This is used to trigger redraw.
        /// </summary>
        private void CloseAndDontShowAgain()
        {
            // The flag is set before hiding so that later select openings call ShowAlert, find it
            // set and return early.
            this._closedAlready = true;
            this.CloseAlert();
        }

        /// <summary>
        /// Is activated when the wrapped select closes.
        /// </summary>
        /// <returns>Nothing.</returns>
        private async Task CloseAlert()
        {
            // Runs from the select's OnClose; the EventCallback wrapper re-renders, which passes
            // false to the popover's Open.
            this._showAlert = false;
        }

        /// <summary>
        /// Is activated by the Element we're wrapping around.
        /// </summary>
        private void ShowAlert()
        {
            // After a dismissal, opening a rank or popularity select leaves the warning hidden.
            if (this._closedAlready)
            {
                return;
            }

            this._showAlert = true;
        }
    }
}
