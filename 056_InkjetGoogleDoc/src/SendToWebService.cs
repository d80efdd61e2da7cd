/*
 * Defines the completion arguments for an asynchronous send-to-document call, which add a map from
 * images to string ids to the base error, cancellation and state, plus two enums for progress
 * steps and panel visibility.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Inkjet.Core.Media;

namespace Inkjet.GoogleDoc
{
    public class SendToGoogleDocCompletedEventArgs : AsyncCompletedEventArgs
    {
        public SendToGoogleDocCompletedEventArgs(Exception error, bool cancelled, object userState)
            :base(error, cancelled, userState)
        {
        }

        /// <summary>
        /// The constructor does not set this property, so it stays null until whoever raises the
        /// completion event assigns it.
        /// </summary>
        public Dictionary<Image, string> PictureIds { get; set; }
    }

    public enum SendToFenriRelStep
    {
        SavingFiles,
        CreatingAlbum,
        Uploading,
        CleaningUp,
        Cancelling
    }

    public enum SettingsStates
    {
        HideSetupPanel, 
        HideRemoveAndChangePanel, 
        ShowSetupAndRemovePanel, 
    }
}
