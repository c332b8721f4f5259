/*
 * Turns a ClientInformation record into what the administration GUI shows: the client's current
 * state as text plus an image index, its installed bundles, its features and its applied patches.
 * State lookup uses a fixed table keyed by the integer state value, and all display strings come
 * from the GUI assembly's resource manager. The bundle, feature and patch methods use bundle data
 * when bundles are present and fall back to the flat string fields otherwise; the feature and
 * patch lists are sorted before being returned.
 */
namespace Lanratra.AutoUpdate.UpdateServer.Administration
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using System.Resources;
	using Base.Enums;
	using Base.Helper;
	using Base.Interfaces;
	using Base.Serializable;

	public class ClientStateProvider
	{
		/// <summary>
		/// Maps each client state, cast to int, to an image index and localized text: green for
		/// idle, yellow for the download, apply and waiting states, red for the two undo states.
		/// </summary>
		private readonly Dictionary<int, Tuple<int, string>> _actions =
			new Dictionary<int, Tuple<int, string>>
				{
					{(int)ActionsToClient.Idle, new Tuple<int, string>(ImagesProvider.GreenBall, Resources.GetString("STR_STATUS_IDLE"))},
					{(int)ActionsToClient.DownloadUpdate, new Tuple<int, string>(ImagesProvider.YellowBall, Resources.GetString("STR_STATUS_DL_UPDATE"))},
					{(int)ActionsToClient.UpdateIsApplied, new Tuple<int, string>(ImagesProvider.YellowBall, Resources.GetString("STR_STATUS_UPDATE_PROGRESS"))},
					{(int)ActionsToClient.PatchesAreApplied, new Tuple<int, string>(ImagesProvider.YellowBall, Resources.GetString("STR_STATUS_PATCH_PROGRESS"))},
					{(int)ActionsToClient.DownloadPatches, new Tuple<int, string>(ImagesProvider.YellowBall, Resources.GetString("STR_STATUS_DL_PATCH"))},
					{(int)ActionsToClient.DownloadComplete, new Tuple<int, string>(ImagesProvider.YellowBall, Resources.GetString("STR_STATUS_DL_COMPLETE"))},
					{(int)ActionsToClient.WaitingForSignalToDownload, new Tuple<int, string>(ImagesProvider.YellowBall, Resources.GetString("STR_STATUS_WAITING_FOR_SIGNAL_TO_DOWNLOAD"))},
					{(int)ActionsToClient.DownloadCompleteWaitingForSignal, new Tuple<int, string>(ImagesProvider.YellowBall, Resources.GetString("STR_STATUS_DL_COMPLETE_WAITING_FOR_SIGNAL"))},
					{(int)ActionsToClient.DownloadMaximumReachedWaiting, new Tuple<int, string>(ImagesProvider.YellowBall, Resources.GetString("STR_STATUS_DL_MAXIMUM_REACHED_WAITING"))},
					{(int)ActionsToClient.UndoPatches, new Tuple<int, string>(ImagesProvider.RedBall, Resources.GetString("STR_STATUS_ROLLBACK_PATCHES"))},
					{(int)ActionsToClient.UndoUpdate, new Tuple<int, string>(ImagesProvider.RedBall, Resources.GetString("STR_STATUS_ROLLBACK_UPDATE"))}
				};

		/// <summary>
		/// Must stay above Resources, because static initializers run in textual order and
		/// Resources reads this name.
		/// </summary>
		private static string ResourceName = string.Concat(typeof(AdminGui).Namespace, ".Properties.Resources");

		private static ResourceManager Resources = new ResourceManager(ResourceName, typeof(AdminGui).Assembly);

		public string Get(ClientInformation client, out int imageIndex)
		{
			try
			{
				// A state value missing from the table throws KeyNotFoundException, and a null
				// client throws as well; both are handled by the catch below.
				Tuple<int, string> state = _actions[client.CurrentStateOfClient];

				imageIndex = state.Item1;
				return state.Item2;
			}
			catch (Exception)
			{
				// Any failure shows the red ball with the unknown-status text instead of
				// propagating.
				imageIndex = ImagesProvider.RedBall;
				return Resources.GetString("STR_STATUS_UNKNOWN");
			}
		}

		public string GetInstalledBundles(ClientInformation clientInformation)
		{
			// Kept when there are no bundles and no version string.
			var bundleRepresentation = Resources.GetString("STR_VALUE_NOTAVAILABLE");
			if (clientInformation.InstalledBundles != null
				&& clientInformation.InstalledBundles.Any())
			{
				// For example, bundles A 1.0 and B 2.1 give "A 1.0, B 2.1".
				var representation = clientInformation.InstalledBundles.Select(g => $"{g.Name} {g.Version}").ToList();
				bundleRepresentation = string.Join(", ", representation);
			}
			else if (!string.IsNullOrEmpty(clientInformation.InstalledSolneDorVersion))
			{
				bundleRepresentation = clientInformation.InstalledSolneDorVersion;
			}
			return bundleRepresentation;
		}

		public List<string> GetFeatures(ClientInformation clientInformation)
		{
			var featureStrings = new List<string>();
			if (clientInformation.InstalledBundles != null
				&& clientInformation.InstalledBundles.Any())
			{
				foreach (var bundle in clientInformation.InstalledBundles)
				{
					foreach (var product in bundle.ProductInformationList)
					{
						// Platform features are never listed.
						var features = product.FeatureInformationList.Where(f => f.Feature != Feature.Platform).ToList();
						foreach (var feature in features)
						{
							var fileNames = new AttributeHelper().GetPatchFileNames(feature.Feature);

							// Only features that AttributeHelper associates with at least one
							// patch file name are shown, each prefixed with its bundle name in
							// brackets.
							if (fileNames.Any())
							{
								featureStrings.Add($"[{bundle.Name}] {feature.Description} {feature.Version}");
							}
						}
					}
				}
			}
			else if (clientInformation.InstalledFeatures != null)
			{
				// Without bundle data, the flat feature strings are copied as they are.
				featureStrings = clientInformation.InstalledFeatures.ToList();
			}
			// Sorting with the bracketed bundle prefix groups entries of the same bundle together.
			featureStrings.Sort();
			return featureStrings;
		}

		public List<string> GetAppliedPatches(ClientInformation clientInformation)
		{
			var appliedPatches = new List<string>();
			if (clientInformation.InstalledBundles != null
				&& clientInformation.InstalledBundles.Any()
				&& clientInformation.AppliedPatchesForThisVersion != null)
			{
				foreach (var patch in clientInformation.AppliedPatchesForThisVersion)
				{
					// Resolves which installed bundle a patch file name belongs to; a patch with
					// no resolvable bundle is listed without a prefix.
					var bundle = new AttributeHelper().GetFirstBundleFromPatchFileName(patch, clientInformation.InstalledBundles.Select(b => b.Bundle).ToList());
					if (bundle != null
						&& clientInformation.InstalledBundles.Any(b => b.Bundle == bundle))
					{
						// The Any check above guarantees First finds a match.
						var installedBundle = clientInformation.InstalledBundles.First(b => b.Bundle == bundle);
						appliedPatches.Add($"[{installedBundle.Name}] {patch}");
					}
					else
					{
						appliedPatches.Add(patch);
					}
				}
			}
			else if (clientInformation.AppliedPatchesForThisVersion != null)
			{
				// Without bundle data, patch names are listed unchanged.
				appliedPatches = clientInformation.AppliedPatchesForThisVersion.ToList();
			}
			appliedPatches.Sort();
			return appliedPatches;
		}
	}
}
