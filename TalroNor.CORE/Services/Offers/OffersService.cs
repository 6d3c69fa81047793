/*
 * Loads promotion tiles from the earn-points API and, for each tile, uses a Contentful promo-tile
 * image whose PromotionID matches, falling back to an API image URL built with the stored auth
 * token. PromoTileContentfulInit runs before tiles are built so the matching lookup has data. The
 * selected promotion's tab list and its OVERVIEW, RULES and FAQ HTML are cached between calls.
 * OfferSelectedTabs must run for a promotion before OfferSelectedTabContentFor, because it updates
 * CurrentPromoId and LastPromoId and clears the cached tab content.
 */
using TalroNor.CORE.Commons;
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Interfaces.Contentful;
using TalroNor.CORE.Interfaces.Offers;
using TalroNor.CORE.Models.Contentful;
using TalroNor.CORE.Models.EarnPoints;
using TalroNor.Common.Services.Utils;
using ZalteRio.Interfaces;
using ZalteRio.Models.EarnPoints;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TalroNor.CORE.Services.Offers
{
    public class OffersService : BindableService, IOffersService
    {
		private readonly IEarnPoints _earnPoints;
		/// <summary>
		/// Used only to read the "authToken" entry when an offer image URL is built from the API
		/// file name.
		/// </summary>
		private readonly ISecureStorageService _secureStorageService;
		private readonly IAppLoggerService _appLoggerService;
		private readonly IContentfulService _contentfulService;

        /// <summary>
        /// Home offer active offers list
        /// </summary>
        private List<OffersList> _activeTopItems;
		/// <summary>
		/// Offer list
		/// </summary>
		private ObservableCollection<OffersList> OfferList { get; set; }
		/// <summary>
		/// Offer for this promoId
		/// </summary>
		private ObservableCollection<OffersList> _currentOffers;
		/// <summary>
		/// Promo Tiles
		/// </summary>
		private ObservableCollection<PromoTileDTO> PromoCollection { get; set; }
		/// <summary>
		/// List of offer tiles
		/// </summary> 
		private IList<string> OfferTabs { get; set; }
		/// <summary>
		/// Current promoId
		/// </summary>
		private int CurrentPromoId { get; set; }
		/// <summary>
		/// Last promoId
		/// </summary>
		private int LastPromoId { get; set; }
		/// <summary>
		/// Overview content
		/// </summary>
		private string CurrentOverview { get; set; }
		/// <summary>
		/// Rules content
		/// </summary>
		private string CurrentRules { get; set; }
		/// <summary>
		/// General Faq content
		/// </summary>
		private string CurrentFaq { get; set; }
		/// <summary>
		/// User Logged Info
		/// </summary>
		private string CurrentJwtToken { get; set; }

		/// <summary>
		/// Stays null before the first successful load, or when the API response or its items are
		/// null.
		/// </summary>
		public ICollection<OffersList> ActiveTopItems => _activeTopItems;

		public OffersService(IEarnPoints earnPoints, ISecureStorageService secureStorageService, IAppLoggerService appLoggerService, IContentfulService contentfulService)
		{
			_earnPoints = earnPoints;
			_secureStorageService = secureStorageService;
			_appLoggerService = appLoggerService;
			_contentfulService = contentfulService;
			// Created once; PromoTileContentfulInit only appends to it, so each load can add
			// another copy of every Contentful tile.
			PromoCollection = new ObservableCollection<PromoTileDTO>();
		}

        /// <summary>
        /// Homepage Offer active tab, the three first items
        /// </summary>
        public async Task LoadActiveTopItems()
        {
            try
            {
                // Must finish before the Select below, which looks up images in PromoCollection
                // while it builds each tile.
                await PromoTileContentfulInit(); //Init Contentful Promo images
                // Gives "startDate,desc", so the first page of up to 10 ACTIVE offers comes back
                // with the newest start date first.
                var sort = string.Join(",", new string[] { "startDate", "desc" });
                var offersApiCall = await _earnPoints.Offers("ACTIVE", 1, 10, sort);
                var activeTopItems = offersApiCall?.items?.Select(item => new OffersList
                {
                    endDate = item.endDate,
                    promoDate = PromoDateContent(item.startDate, item.endDate),
                    promoId = item.promoId,
                    promoName = item.promoName,
                    startDate = item.startDate,
                    tileBackgroundFilename = GetImageFromContentful(item.promoId, item.tileBackgroundFilename),
                    tileTitle = item.tileTitle
                })?.ToList();
                // Stores the list through SetProperty under the public property's name.
                SetProperty(ref _activeTopItems, activeTopItems, nameof(ActiveTopItems));
            }
            catch (Exception exception)
            {
                // On failure the previous _activeTopItems value is kept.
                _appLoggerService.AddError(exception);
            }
        }
		/// <summary>
		/// Get the Characters image from contentful, depending of the tile
		/// </summary>
		private string GetImageFromContentful(int promoId, string apiImage)
		{
			var promoImageJson = GetJsonImage(promoId);

			// Without a Contentful image for this promoId, the tile uses the API image URL
			// instead.
			if (string.IsNullOrEmpty(promoImageJson))
				return OfferImageUrl(apiImage, promoId);
			var images = JsonConvert.DeserializeObject<PromoTileImagesDTO>(promoImageJson);
			// The Contentful file URL is used without a scheme, so "https:" is prepended. If any
			// part of the path is null, the result is just "https:".
			var url = "https:" + images?.Fields?.File?.Url;
			return url;
		}

		private string OfferImageUrl(string tileBackgroundFilename, int promoId)
		{
			try
			{
				// The current session's token is read on each call. .Result blocks the caller
				// until storage returns, and any failure yields an empty image URL.
				CurrentJwtToken = _secureStorageService.GetAsync("authToken").Result;
				return ZalteRio.Commons.Api.EarnPoints.OfferImageFullUrl(tileBackgroundFilename, promoId, CurrentJwtToken);
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}

		private string GetJsonImage(int promoId)
		{
			var imageJson = string.Empty;
			try
			{
				// Takes the last match because PromoCollection can hold duplicates from repeated
				// loads. Any exception leaves an empty string, which makes the caller fall back to
				// the API image.
				imageJson = PromoCollection?.Where(element => element.PromotionID == promoId)?.LastOrDefault()?.Image?.ToString() ?? string.Empty;
			}
			catch (Exception)
			{

			}

			return imageJson;
		}

		public async Task<ICollection<OffersList>> GetActiveTopItems()
		{
			// Refetches on every call instead of returning the cached list.
			await LoadActiveTopItems();
			return ActiveTopItems;
		}

		/// <summary>
		/// Get the Tiles from each active, upcoming, and expired promotions
		/// </summary>
		public async Task<ObservableCollection<OffersList>> OffersList(string status, int page, int size, string sort)
		{
			try
			{
				var offersApiCall = await _earnPoints.Offers(status, page, size, sort);
				// The new collection is assigned only after the API call succeeds. If that call
				// throws, the catch returns the previous call's collection, or null on the first
				// call.
				_currentOffers = new ObservableCollection<OffersList>();
				await PromoTileContentfulInit(); //Init Contentful Promo images
				// A null response or null items throws here and is caught, so the caller gets the
				// new, empty collection.
				FillListOfOffers(offersApiCall);
				return _currentOffers;
			}
			catch (Exception exception)
			{
				_appLoggerService.AddError(exception);
				return _currentOffers;
			}
		}

		private async Task PromoTileContentfulInit()
		{
			try
			{
				// A failure is logged and leaves PromoCollection with whatever it already held, so
				// affected tiles fall back to API image URLs.
				var promoEntry = await _contentfulService?.GetEntries<PromoTileDTO>(ContentfulAPI.PROMO_TILE_ID);

				foreach (var item in promoEntry)
				{
					// Only Image and PromotionID are copied, which is all GetJsonImage needs.
					PromoCollection.Add(new PromoTileDTO
					{
						Image = item?.Image,
						PromotionID = item.PromotionID
					});
				}
			}
			catch (Exception exception)
			{
				_appLoggerService.AddError(exception);
			}
		}

		private void FillListOfOffers(PromotionTileListDTOResponse currentOffers)
		{
			if (currentOffers.items.Count >= 1)
			{
				foreach (var item in currentOffers.items)
				{
					// Unlike PromoDateContent, this shows only the start date when endDate is
					// default(DateTime). Otherwise it uses "start- end", with a space after the
					// dash.
					_currentOffers.Add(new OffersList
					{
						endDate = item.endDate,
						promoId = item.promoId,
						promoName = item.promoName,
						startDate = item.startDate,
						tileBackgroundFilename = GetImageFromContentful(item.promoId, item.tileBackgroundFilename),
						tileTitle = item.tileTitle,
						promoDate = string.Format("{0}{1}", item.startDate.ToShortDateString(), item.endDate == default(DateTime) ? string.Empty : $"- {item.endDate.ToShortDateString()}")
					});
				}
			}
		}
		/// <summary>
		/// The Promo specific tabs
		/// </summary>
		/// <param name="promoId"></param>
		public async Task<IList<string>> OfferSelectedTabs(int promoId)
		{
			try
			{
				// Tabs are refetched only when the promotion changes or no tab list is cached yet.
				if (CurrentPromoId != promoId || OfferTabs == null)
				{
					// Keeping the previous id makes LastPromoId differ from CurrentPromoId, so the
					// next content request reloads.
					LastPromoId = CurrentPromoId;
					CurrentPromoId = promoId;
					CurrentOverview = CurrentRules = CurrentFaq = null;
					var offersTabApiCall = await _earnPoints.OfferDetailTabs(promoId);
					// Keeps only pages whose statusTypeCode is exactly "ACTIVE", in API order, by
					// their pageName.
					OfferTabs = offersTabApiCall.Where(item => item.statusTypeCode.Equals("ACTIVE")).Select(itemResult => itemResult.pageName).ToList();
				}

				return OfferTabs;
			}
			catch (Exception exception)
			{
				_appLoggerService.AddError(exception);
				// Returns the previously cached tabs, possibly null, even though CurrentPromoId
				// may already point to the new promotion.
				return OfferTabs;
			}
		}
		/// <summary>
		/// Each tab content element
		/// </summary>
		public async Task<string> OfferSelectedTabContentFor(int promoId, string tabTitle)
		{
			try
			{
				switch (tabTitle)
				{
					case "OVERVIEW":

						// The first tab loaded after a promo switch sets LastPromoId equal to
						// CurrentPromoId. After that, the other tabs reload only when their own
						// cache is empty, which OfferSelectedTabs leaves so at a promo switch. The
						// promoId argument is used only for fetching, not for this check.
						if (CurrentPromoId != LastPromoId || string.IsNullOrEmpty(CurrentOverview))
						{
							LastPromoId = CurrentPromoId;
							// Raw HTML from the API is cached only after HtmlCustomizer has
							// adjusted it for the platform.
							CurrentOverview = (await _earnPoints.OfferOverviewTab(promoId)).value;
							CurrentOverview = HtmlCustomizer(CurrentOverview);
						}

						return CurrentOverview;

					case "RULES":

						if (CurrentPromoId != LastPromoId || string.IsNullOrEmpty(CurrentRules))
						{
							LastPromoId = CurrentPromoId;
							CurrentRules = (await _earnPoints.OfferRulesTab(promoId)).value;
							CurrentRules = HtmlCustomizer(CurrentRules);
						}

						return CurrentRules;

					case "FAQ":

						if (CurrentPromoId != LastPromoId || string.IsNullOrEmpty(CurrentFaq))
						{
							LastPromoId = CurrentPromoId;
							CurrentFaq = (await _earnPoints.OfferFaqTab(promoId)).value.ToString();
							CurrentFaq = HtmlCustomizer(CurrentFaq);
						}

						return CurrentFaq;

					// An unknown tab title gets an empty HTML page and does not touch any cache.
					default: return "<html><body><p></p></body></html>";
				}
			}
			catch (Exception exception)
			{
				_appLoggerService.AddError(exception);
				// The cache keeps its earlier value, so the next request for this tab tries again
				// if that value was empty.
				return string.Empty;
			}
		}

		private string PromoDateContent(DateTime startDate, DateTime endDate)
		{
			try
			{
				// Both dates use the current culture's short date format, joined by a dash with no
				// spaces.
				return $"{startDate.ToShortDateString()}-{endDate.ToShortDateString()}";
			}
			catch (Exception exception)
			{
				_appLoggerService.AddError(exception);
				return string.Empty;
			}
		}

		private string HtmlCustomizer(string htmlContent)
		{
			try
			{
				// Only on iOS is every "<head>" replaced with one that adds a system font style
				// and a device-width viewport. HTML without "<head>" is returned unchanged, and
				// null content throws, which gives an empty string.
				if (Device.RuntimePlatform == "iOS")
				{
					var headerCustom = "<head>\n\t<title></title><style>body { font-family: -apple-system, Helvetica; sans-serif; }</style>\n<meta name = \"viewport\" content = \"width=device-width, initial-scale=1\">\n";
					htmlContent = htmlContent.Replace("<head>", headerCustom);
				}
				return htmlContent;
			}
			catch (Exception exception)
			{
				_appLoggerService.AddError(exception);
				return string.Empty;
			}
		}
	}
}
