/*
 * Holds state shared by every controller. A single `BusinessLogic` is created by the first
 * controller constructed, and UI navigation and alert delegates are assigned from outside and
 * invoked by controllers. It also resolves translated names, which are stored as JSON lists of
 * dictionaries with "language" and "text" keys. A name is matched to `CurrentLanguage` with
 * fallbacks to en/US, then de/DE. Template configuration errors are turned into localised alerts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices.BusinnessLogic;
using CoreServices.BusinnessLogic.QRCode;
using CoreServices.Interfaces;
using CoreServices.Interfaces.Exception;
using CoreServices.StorageService.Models;
using CoreServices.Utils;
using CoreServices.VMs;
using CoreServices.VMs.DocumentContent;
using Newtonsoft.Json;
using VelvoNia.Common;

namespace CoreServices.Controllers
{
    public class BaseController
	{
		/// <summary>
		/// Static, so all controllers share one instance; tests replace it through
		/// `SetBusinessLogicForUnitTests`.
		/// </summary>
		public static BusinessLogic BusinessLogic;
		/// <summary>
		/// These delegates stay null until assigned, and invoking one before that throws
		/// `NullReferenceException`.
		/// </summary>
		public static Func<bool, Task> ShowProjectsPageAsync;
		public static Action<string, AddDocumentController> ShowDownloadFilterPage;
		public static Action<string, AddDocumentController> ShowFilterPage;
		public static Action PopPage;
		public static Func<string, bool, Task> ShowStartPageAsync;
		public static Action<string> ShowHomePage;
		public static Action<string> ShowHomePageCheck;
		public static Func<string, List<PhotoMetaData>, QRCodeResult, Dictionary<string, string>, List<string>, List<Pin>, Task> ShowAddDocumentPageAsync;
		public static Func<string, List<PhotoMetaData>, QRCodeResult, Dictionary<string, string>, List<string>, List<Pin>, uint, Task> PopAndShowAddDocumentPageAsync;
		public static Func<string, int, Task> ShowDocumentEditPageAsync;
		public static Func<string, int, Task> ShowDocumentPreviewAsync;
		public static Func<string, IEnumerable<int>, Task> ShowMultiEditPageAsync;
		public static Func<DocumentsController, string, IEnumerable<DownloadedDocumentVM>, int, Task> ReadOnlyDocumentPageAsync;
		public static Func<string, int, string, bool, bool, IEnumerable<int>, Task> ShowAcceptPageAsync;
		public static Action<AddDocumentController, string, int, string, IEnumerable<AttachementStruct>> ShowPhotosPage;
		public static Action RestartUI;
        public static Func<string, string, string, string, Task<bool>> ShowYesNoSelector;
        public static Func<string, string, string, Task> ShowInfoAlert;
        public static Func<string, string, string, Task> ShowInfoAlertLocalised;
        public static Func<string, string> GetTranslation;
		public static Func<string, bool, Task> ShowProgressBarPageAsync;
		public static Func<Task> HideProgressBarPageAsync;
		/// <summary>
		/// May use "_" or "-" between language and dialect; the translation helpers normalise it to
		/// "-".
		/// </summary>
		public static string CurrentLanguage = "en";
		public static Action<bool> SidebarVisibility;

		protected BaseController()
		{
			// Created only when still null, so later controllers reuse the first instance.
			BusinessLogic = BusinessLogic ?? new BusinessLogic(IoC.PhotoService, IoC.Get<IConnectionService>(), IoC.Get<ISSoAuthorization>(), false);
		}

		// Dummy constructor to make it possible
		// to inherit from this class
		protected BaseController(int dummy)
		{
		}
		
		public static void SetBusinessLogicForUnitTests(BusinessLogic bl)
		{
			BusinessLogic = bl;
		}

		/// <summary>
		/// `DisplayName` is reset first, so a stale translation never survives. For example,
		/// "fr_CA" yields language "fr" and dialect "CA". With no translation found, it falls back
		/// to `Name`.
		/// </summary>
		public static void FillNonPersistentProperties(Entity entity)
		{
			entity.DisplayName = null;
			if (entity.NamesTranslated != null)
			{
				string[] languageData = CurrentLanguage.Replace("_", "-").Split('-');
				var languages = languageData[0];
				var dialect = languageData.Length > 1 ? languageData[1] : "";
				var namesTranslated = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(entity.NamesTranslated);
				var nameTranslation = GetTranslationForLanguage(namesTranslated, languages, dialect)
											?? GetTranslationForLanguage(namesTranslated, "en", "US")
											?? GetTranslationForLanguage(namesTranslated, "de", "DE");
				entity.DisplayName = nameTranslation?["text"];
			}
			entity.DisplayName = entity.DisplayName ?? entity.Name;
		}

		/// <summary>
		/// Returns empty for a null list but null when no language, including both fallbacks,
		/// matches.
		/// </summary>
		protected static string GetTranslationForCurrentLanguage(List<Dictionary<string, string>> namesTranslated)
		{
			if(namesTranslated == null)
			{
				return string.Empty;
			}
			string[] languageData = CurrentLanguage.Replace("_", "-").Split('-');
			var languages = languageData[0];
			var dialect = languageData.Length > 1 ? languageData[1] : "";
			var nameTranslation = GetTranslationForLanguage(namesTranslated, languages, dialect)
										?? GetTranslationForLanguage(namesTranslated, "en", "US")
										?? GetTranslationForLanguage(namesTranslated, "de", "DE");
			if(nameTranslation == null)
			{
				return null;
			}
			return nameTranslation["text"];
		}

		/// <summary>
		/// Keeps entries whose language contains the code, orders the main dialect first, then
		/// prefers one containing the dialect. For example, "de"/"AT" with de_CH, de_DE, de_AT
		/// orders de_DE, de_CH, de_AT and picks de_AT. An empty dialect matches everything, so the
		/// main dialect wins.
		/// </summary>
		public static Dictionary<string, string> GetTranslationForLanguage(List<Dictionary<string, string>> namesTranslated, string desiredLanguage, string desireLanguageDialect)
		{
			var languageContents = namesTranslated.Where(translatedEntry => translatedEntry["language"].Contains(desiredLanguage));
			string mainDialect = desiredLanguage + "_" + desiredLanguage.ToUpper();
			var main = languageContents.Where(entry => entry["language"].Equals(mainDialect));
			var nonMain = languageContents.Where(entry => !entry["language"].Equals(mainDialect));
			languageContents = main.Concat(nonMain);

			return languageContents.Where(translatedEntry => translatedEntry["language"].Contains(desireLanguageDialect)).FirstOrDefault()
							?? languageContents.FirstOrDefault();
		}

		/// <summary>
		/// Error codes absent from the map throw `KeyNotFoundException` at lookup.
		/// </summary>
		public async Task HandleAuxiliaryTemplateException(AuxiliaryTemplateException ex)
		{
			Logger.Info("Auxiliary Template Error");
			var errorMessage = new Dictionary<AuxiliaryTemplateException.ErrorCodes, string>
			{
				{ AuxiliaryTemplateException.ErrorCodes.MissingTemplate, "MissingTemplate" },
				{ AuxiliaryTemplateException.ErrorCodes.MalformedStatusConfiguration, "MalformedStatusConfiguration" },
				{ AuxiliaryTemplateException.ErrorCodes.TooManyEntries, "TooManyEntries " },
				{ AuxiliaryTemplateException.ErrorCodes.DuplicateStatusFieldValueInRole, "DuplicateStatusFieldValueInRole" },
				{ AuxiliaryTemplateException.ErrorCodes.MalformedHomescreenConfiguration, "MalformedHomescreenConfiguration"},
			    { AuxiliaryTemplateException.ErrorCodes.HomescreenToomanyRows, "HomescreenToomanyRows"}

			};
			// A missing template has no location to show; other codes append the translated
			// location label and `AdditionalInfo1`.
			if(ex.ErrorCode == AuxiliaryTemplateException.ErrorCodes.MissingTemplate)
			{
				await ShowInfoAlert(GetTranslation("auxiliaryTemplateError"),
					GetTranslation(errorMessage[ex.ErrorCode]) ?? "",
					GetTranslation("ok"));
			}
			else
			{
				await ShowInfoAlert(GetTranslation("auxiliaryTemplateError"),
					GetTranslation(errorMessage[ex.ErrorCode]) + " " + GetTranslation("error_location") + " " + ex.AdditionalInfo1,
					GetTranslation("ok"));
			}
			// Too many entries also triggers a second alert, formatting `AdditionalInfo2` into the
			// key before translating.
			if(ex.ErrorCode == AuxiliaryTemplateException.ErrorCodes.TooManyEntries)
			{
				await ShowInfoAlert(GetTranslation("auxiliaryTemplateError"),
					GetTranslation(string.Format(errorMessage[ex.ErrorCode], ex.AdditionalInfo2)) ?? "",
					GetTranslation("ok"));
			}
		}
    }
}
