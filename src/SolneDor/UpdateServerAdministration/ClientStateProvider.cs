/*
 * Turns a client's reported state into a status icon index and localized status text. Each
 * provider builds a table keyed by the integer state value, pairing an image index with text read
 * from the admin GUI assembly's resources. Get looks up the client's current state and falls back
 * to the red icon and an unknown-status text when the lookup fails.
 */
using SolneDor.UpdateServer;
using SolneDor.UpdateServer.Enums;
using System;
using System.Collections.Generic;
using System.Text;

namespace SolneDor.UpdateServerAdministration
{
    /// <summary>
    /// Status Reports of connected update processes
    /// </summary>
    public class ClientStateProvider
    {
        /// <summary>
        /// Image index and status text per client state
        /// </summary>
        Dictionary<int, Tuple<int, string>> actions = new Dictionary<int, Tuple<int, string>>()
        {
            { (int)ClientState.IDLE , new Tuple<int, string>(ImagesProvider.GreenBall, Resources.GetString("STR_STATUS_IDLE")) 
            }, 
            { (int)ClientState.DOWNLOAD_UPDATE_PACKAGE , new Tuple<int, string>(ImagesProvider.YellowBall, Resources.GetString("STR_STATUS_DL_UPDATE")) 
            }, 
            { (int)ClientState.UPDATE_IN_PROGRESS , new Tuple<int, string>(ImagesProvider.YellowBall, Resources.GetString("STR_STATUS_UPDATE_PROGRESS")) 
            }, 
            { (int)ClientState.PATCH_IN_PROGRESS , new Tuple<int, string>(ImagesProvider.YellowBall, Resources.GetString("STR_STATUS_PATCH_PROGRESS")) 
            }, 
            { (int)ClientState.DOWNLOAD_PATCH_PACKAGE , new Tuple<int, string>(ImagesProvider.YellowBall, Resources.GetString("STR_STATUS_DL_PATCH")) 
            }, 
            { (int)ClientState.DOWNLOAD_FINISHED , new Tuple<int, string>(ImagesProvider.YellowBall, Resources.GetString("STR_STATUS_DL_COMPLETE")) 
            }, 
            { (int)ClientState.WAITING_FOR_DOWNLOAD , new Tuple<int, string>(ImagesProvider.YellowBall, Resources.GetString("STR_STATUS_WAITING_FOR_SIGNAL_TO_DOWNLOAD")) 
            }, 
            { (int)ClientState.DOWNLOAD_COMPLETE_AND_WAITING , new Tuple<int, string>(ImagesProvider.YellowBall, Resources.GetString("STR_STATUS_DL_COMPLETE_WAITING_FOR_SIGNAL")) 
            }, 
            { (int)ClientState.DOWNLOAD_REJECTED_MAXIMUM_REACHED , new Tuple<int, string>(ImagesProvider.YellowBall, Resources.GetString("STR_STATUS_DL_MAXIMUM_REACHED_WAITING")) 
            }, 
            {(int)ClientState.ROLLBACK_WHILE_PATCHING , new Tuple<int, string>(ImagesProvider.RedBall, Resources.GetString("STR_STATUS_ROLLBACK_PATCHES")) 
            }, 
            { (int)ClientState.ROLLBACK_WHILE_UPDATING , new Tuple<int, string>(ImagesProvider.RedBall, Resources.GetString("STR_STATUS_ROLLBACK_UPDATE")) 
            },
        };
        #region Resources
        /// <summary>
        /// Static fields initialize in textual order, so this name must stay above the
        /// ResourceManager that uses it.
        /// </summary>
        static string ResourceName = typeof(AdminGui).Namespace + ".Properties.Resources";
        /// <summary>
        /// The table's texts are fetched when each provider is constructed, so they follow the
        /// current UI culture at that moment.
        /// </summary>
        static System.Resources.ResourceManager
            Resources = new System.Resources.ResourceManager(ResourceName,
                typeof(AdminGui).Assembly);
        #endregion
        /// <summary>
        /// get action state
        /// </summary>
        /// <param name="client"></param>
        /// <param name="imageIndex"></param>
        /// <returns></returns>
        public string Get(ClientInformation client, out Int32 imageIndex)
        {
            Tuple<int, string> tuple;
            try
            {
                // A state with no entry throws KeyNotFoundException, and a null client throws
                // NullReferenceException; the catch below handles both.
                tuple = actions[client.CurrentStateOfClient];
            }
            catch(Exception)
            {
                // The out parameter must be set on this early return too, so unknown states show
                // the red icon.
                imageIndex = ImagesProvider.RedBall;
                return Resources.GetString("STR_STATUS_UNKNOWN");
            }
            // Item1 is the image index and Item2 the text, matching the pair order in the table.
            imageIndex = tuple.Item1;
            return tuple.Item2;
        }
    }
}
