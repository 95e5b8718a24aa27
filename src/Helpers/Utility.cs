using System.Threading.Tasks;
using System;
using Microsoft.Maui.Controls;
using Microsoft.Extensions.Logging;

namespace OfficerReports.Helpers;

public static class Utility
{
    private const string UxCamApiKeyStaging = "<UXCAM_STAGING_API_KEY>";
    private const string UxCamApiKeyProduction = "<UXCAM_PRODUCTION_API_KEY>";

    public static T Configuration<T>(T staging, T production)
    {
        return production;
    }

    public static string UxCamApiKey()
    {
        return Configuration(UxCamApiKeyStaging, UxCamApiKeyProduction);
    }

    /// <summary>
    /// Retries while a given condition holds, with growing delays.
    /// </summary>
    /// <param name="retryCondition">The condition that keeps the retries going while it is true.</param>
    /// <param name="millisecondsSeed">The initial delay in milliseconds before the first retry.</param>
    /// <param name="maxRetryCount">The maximum number of retry attempts.</param>
    /// <param name="retryCountInitialValue">The starting value of the retry counter (default: 1).</param>
    /// <param name="maxExponentialRetries">The maximum number of retries with exponential backoff.</param>
    /// <param name="fixedMillisecondsIncrementAfter">The fixed increment in milliseconds after exponential backoff is exceeded.</param>
    /// <param name="logger">An optional logger.</param>
    public static async Task RetryWithExponentialBackoff(Func<bool> retryCondition, int millisecondsSeed, int maxRetryCount, int retryCountInitialValue = 1, int maxExponentialRetries = 0, int fixedMillisecondsIncrementAfter = 0, ILogger? logger = null)
    {
        // The condition is checked before each delay, so this returns as soon as it turns false.
        // Callers are not told whether the limit was reached.
        while (retryCondition())
        {
            if (retryCountInitialValue > maxRetryCount)
            {
                break;
            }
            
            // The delay is seed × count², e.g. seed 100 gives 100, 400, 900 ms. From count
            // maxExponentialRetries on (when above 0), each delay is
            // fixedMillisecondsIncrementAfter instead.
            var millisecondsDelay = maxExponentialRetries > 0 && retryCountInitialValue >= maxExponentialRetries
                ? fixedMillisecondsIncrementAfter
                : (int)(millisecondsSeed * Math.Pow(retryCountInitialValue, 2));
            logger?.LogInformation($"Retrying with exponential backoff: retryCount {retryCountInitialValue}, delay: {millisecondsDelay} milliseconds");
            await Task.Delay(millisecondsDelay);
            // Counts run from retryCountInitialValue up to maxRetryCount inclusive, so at most
            // maxRetryCount - retryCountInitialValue + 1 delays.
            retryCountInitialValue++;
        }
    }

    /// <summary>
    /// Retries a given asynchronous operation till the expected result is met with exponential backoff.
    /// </summary>
    /// <param name="retryConditionWithResult">The asynchronous operation condition to retry.</param>
    /// <param name="millisecondsSeed">The initial delay in milliseconds before the first retry.</param>
    /// <param name="maxRetryCount">The maximum number of retry attempts.</param>
    /// <param name="retryCountInitialValue">The starting value of the retry counter (default: 1).</param>
    /// <param name="maxExponentialRetries">The maximum number of retries with exponential backoff.</param>
    /// <param name="fixedMillisecondsIncrementAfter">The fixed increment in milliseconds after exponential backoff is exceeded.</param>
    /// <param name="logger">An optional logger.</param>
    public static async Task<T> RetryWithExponentialBackoffAndResult<T>(Func<Task<(bool IsExpectedResult, T)>> retryConditionWithResult, int millisecondsSeed, int maxRetryCount, int retryCountInitialValue = 1, int maxExponentialRetries = 0, int fixedMillisecondsIncrementAfter = 0, ILogger? logger = null)
    {
        var (isExpectedResult, retryResult) = await retryConditionWithResult();
        // IsExpectedResult true ends the loop, false runs another attempt. The operation runs once
        // before any delay, and its exceptions propagate.
        while (!isExpectedResult)
        {
            if (retryCountInitialValue > maxRetryCount)
            {
                break;
            }
         
            var millisecondsDelay = maxExponentialRetries > 0 && retryCountInitialValue >= maxExponentialRetries
                ? fixedMillisecondsIncrementAfter
                : (int)(millisecondsSeed * Math.Pow(retryCountInitialValue, 2));
            logger?.LogInformation($"Retrying with exponential backoff for : retryCount {retryCountInitialValue}, delay: {millisecondsDelay} milliseconds");
            await Task.Delay(millisecondsDelay);
            retryCountInitialValue++;
            (isExpectedResult , retryResult) = await retryConditionWithResult();
        }

        // After the last attempt, the latest result is returned whether or not it was accepted.
        return retryResult;
        
    }
}
