/*
 * Erorr Handler class
 */
using System;
using CommonControls.Forms;

using Inkjet.Core;
using Inkjet.Core.Packages;
using Inkjet.Core.Statistics;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.ErrorHandler.Properties;

namespace Inkjet.ErrorHandler
{
  /// <summary>
  ///   Logs an error, dumps its statistics data and shows it to the user
  /// </summary>
  public class ErrorHandler : IErrorHandler
  {
    public void HandleError(Object sender, ErrorCode errorCode, 
      String errorMessage)
    {
      // The message carries the code both as a number and by its enum name, so a member named Foo
      // with value 5 and message "m" gives "Error [5 Foo] m".
      String fullErrMsg = String.Format("Error [{0} {1}] {2}",
        (uint)errorCode, errorCode, errorMessage);
      LoggerManager.Write(fullErrMsg, Priority.High, LogCategory.Error, sender);

      // Any failure while dumping statistics is only logged, so the error is still shown to the
      // user afterwards.
      try
      {
        DataCollector collector = new DataCollector();
        collector.DumpError((int)errorCode);
      }
      catch (Exception ex)
      {
        LoggerManager.Write(ex, Priority.High, sender);
      }

      // The short text and help URL are both looked up by the same integer code used for the dump.
      String shortMsg = ErrorManager.Default.GetErrorCodeStr((int)errorCode);
      String url = ErrorManager.Default.GetErrorURL((int)errorCode);

      ErrorMessageForm.ShowErrorMessage(errorMessage,
        Resources.ProductName, shortMsg, url,
        CommonControls.Properties.Resources.AiO);
    }
  }

  /// <summary>
  /// A package that handles error
  /// </summary>
  [Package(Name="ErrorHandlerPackage",LoadingMode=LoadingMode.EarlyLoading 
    , BelongToCategories=new Categories[]{})]
  public class ErrorHandlerPackage : IPackage
  {
    #region IPackage Members

	  public void SetUp(IAiOContainer container)
    {
      ErrorHandler handler = new ErrorHandler();
      // One handler instance is created here and registered under IErrorHandler.
      container.Register<IErrorHandler>(handler);
    }

    #endregion
  }
}
