/*
 * Renders a demographics filter as a list of tri-state checkboxes and uses their states to narrow
 * a sequence of DomainAnime. Init builds GenreCheckboxList on initialization and again on reset.
 * The render loop binds each checkbox to its entry's BoxState, and FilterAnime reads those states
 * back. A true entry keeps only anime listing that demographic, a false entry removes them, and a
 * null state leaves the sequence as it is.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AwcHelper.BlazorShared.IComponents;
using AwcHelper.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace AwcHelper.BlazorShared.Components
{
    public class DemographicsComponent : ComponentBase, IAnimeFilterComponent
    {
        /// <summary>
        /// Null until OnInitializedAsync runs Init, and both rendering and FilterAnime iterate it.
        /// The checkbox callbacks change its entries in place.
        /// </summary>
        public List<DomainCheckboxModel> GenreCheckboxList { get; private set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudStack>(0);
            builder.AddAttribute(1, "Spacing", 0);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(stackBuilder =>
            {
                stackBuilder.OpenComponent<MudChip<string>>(3);
                stackBuilder.AddAttribute(4, "Label", true);
                stackBuilder.AddAttribute(5, "Size", Size.Large);
                stackBuilder.AddAttribute(6, "Color", Color.Primary);
                stackBuilder.AddAttribute(7, "Class", "pointer-events-none");
                stackBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(chipBuilder =>
                {
                    chipBuilder.AddContent(9, "Demographics");
                }));
                stackBuilder.CloseComponent();

                stackBuilder.OpenComponent<MudList<string>>(11);
                stackBuilder.AddAttribute(12, "Dense", true);
                stackBuilder.AddAttribute(13, "Class", "justify-center py-1");
                stackBuilder.AddAttribute(14, "ChildContent", (RenderFragment)(listBuilder =>
                {
                    foreach (var genre in GenreCheckboxList)
                    {
                        // TriState lets the value take true, false or null, matching the include,
                        // exclude and ignore cases in FilterAnime.
                        listBuilder.OpenComponent<MudCheckBox<bool?>>(15);
                        listBuilder.AddAttribute(16, "IndeterminateIcon",
                            "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 5v14H5V5h14m0-2H5c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2z\"/>");
                        listBuilder.AddAttribute(17, "UncheckedIcon",
                            "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M3,3v18h18V3H3z M17,15.59L15.59,17L12,13.41L8.41,17L7,15.59L10.59,12L7,8.41L8.41,7L12,10.59L15.59,7L17,8.41L13.41,12 L17,15.59z\"/>");
                        listBuilder.AddAttribute(18, "TriState", true);
                        listBuilder.AddAttribute(19, "Size", Size.Small);
                        listBuilder.AddAttribute(20, "Color", Color.Primary);
                        listBuilder.AddAttribute(21, "Dense", true);
                        listBuilder.AddAttribute(22, "Value", genre.BoxState);
                        // The lambda captures this iteration's entry, so each checkbox updates
                        // only its own state.
                        listBuilder.AddAttribute(23, "ValueChanged",
                            EventCallback.Factory.Create<bool?>(this, (bool? value) => genre.BoxState = value));
                        listBuilder.AddAttribute(24, "ChildContent", (RenderFragment)(boxBuilder =>
                        {
                            boxBuilder.AddContent(25, genre.BoxValue);
                        }));
                        listBuilder.CloseComponent();
                    }
                }));
                stackBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            Init();
            await base.OnInitializedAsync();
        }

        void Init()
        {
            // Replaces the whole list with new entries and drops every earlier state. The names
            // must equal the demographic names on DomainAnime exactly for the filters to match.
            GenreCheckboxList = new List<DomainCheckboxModel> {
                new DomainCheckboxModel (null, "Josei"),
                new DomainCheckboxModel (null, "Kids"),
                new DomainCheckboxModel (null, "Seinen"),
                new DomainCheckboxModel (null, "Shoujo"),
                new DomainCheckboxModel (null, "Shounen"),               
            };
        }

        public void ResetComponent()
        {
            // Rebuilds the list and queues a rerender, so the checkboxes show the rebuilt entries.
            Init();
            _ = InvokeAsync(StateHasChanged);
        }
        /// <summary>
        /// Each set state adds another deferred Where, so the conditions combine with AND. For
        /// example, Shounen true and Kids false keeps anime that list Shounen and do not list Kids,
        /// and two true entries require both.
        /// </summary>
        public IEnumerable<DomainAnime> FilterAnime(IEnumerable<DomainAnime> anime)
        {
            foreach (var genre in GenreCheckboxList)
            {
                if (genre.BoxState == true)
                {
                    anime = IncludeGenre(anime, genre.BoxValue);
                }
                if (genre.BoxState == false)
                {
                    anime = ExcludeGenre(anime, genre.BoxValue);
                }
            }
            return anime;
        }
        /// <summary>
        /// Names are compared with ==, so case must match. Every anime needs a non-null
        /// Demographics, since Any is called on it directly.
        /// </summary>
        public IEnumerable<DomainAnime> IncludeGenre(IEnumerable<DomainAnime> anime, string genre)
        {
            return anime.Where(a => a.Demographics.Any(g => g.Name == genre));
        }
        /// <summary>
        /// The name arrives as a parameter, so each query built here keeps its own demographic name
        /// even after the caller's loop moves on.
        /// </summary>
        public IEnumerable<DomainAnime> ExcludeGenre(IEnumerable<DomainAnime> anime, string genre)
        {
            return anime.Where(a => a.Demographics.Any(g => g.Name == genre) == false);
        }
    }
}
