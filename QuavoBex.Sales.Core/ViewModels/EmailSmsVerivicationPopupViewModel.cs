/*
 * Verifies an email address or mobile number with a code that lasts five minutes. Init(parameter)
 * keeps the VerificationData, words the popup for SMS or email, and sends a code at once. Each
 * send records its time and restarts a one-second timer; every tick works out the seconds left
 * from that time, and at zero the verify button is turned off so only a resend helps. Checking
 * writes the trimmed code into the same VerificationData. On success it stops the timer, closes
 * the popup and reports true, with the verified phone or email, through the account service's
 * callback.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using Timers = System.Timers;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// Checks the code sent to an email address or mobile number. A verified address is reported
    /// through the account service's VerificationDataForNewCustomers.
    /// </summary>
    public class EmailSmsVerivicationPopupViewModel : BaseViewModel<VerificationData>
    {
        /// <summary>
        /// The lifetime is counted from the latest send, not from when the popup opened.
        /// </summary>
        private const int CodeLifetimeInSeconds = 300;
        private readonly IAccountService _accountService;
        private VerificationData _verificationData;
        private Timers.Timer _timer;
        private DateTime _codeSentAt;

        public EmailSmsVerivicationPopupViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IAccountService accountService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _accountService = accountService;
        }

        protected override async Task InitCode(VerificationData verificationData)
        {
            _verificationData = verificationData;
            // Any method other than Sms is treated as email here.
            var bySms = verificationData.VerifyMethod == RegistrationConfirmationMethod.Sms;
            NavBarTitle = bySms ? "Verify your mobile number" : "Verify your email";
            VerificationText = $"We have sent a code to {(bySms ? verificationData.CustomerPhone : verificationData.CustomerEmail)}. Please enter it here:";
            await SendCode();
        }

        public string NavBarTitle { get; private set; }
        public string VerificationText { get; private set; }

        [Required(ErrorMessage = "Please enter the code")]
        public string VerificationCode { get; set; }

        private string _verificationCodeStateMsg;
        public string VerificationCodeStateMsg
        {
            get => _verificationCodeStateMsg;
            set
            {
                _verificationCodeStateMsg = value;
                OnPropertyChanged(nameof(VerificationCodeStateMsg));
            }
        }

        private string _timerText;
        public string TimerText
        {
            get => _timerText;
            set
            {
                _timerText = value;
                OnPropertyChanged(nameof(TimerText));
            }
        }

        private bool _enableVerifyButton;
        public bool EnableVerifyButton
        {
            get => _enableVerifyButton;
            set
            {
                _enableVerifyButton = value;
                OnPropertyChanged(nameof(EnableVerifyButton));
            }
        }

        private Command _checkCode;
        public Command CheckCode => _checkCode ?? (_checkCode = new Command(async () => await ExecuteCheckCode()));

        private Command _cmdResendCode;
        public Command CmdResendCode => _cmdResendCode ?? (_cmdResendCode = new Command(async () => await SendCode()));

        private async Task ExecuteCheckCode()
        {
            IsBusy = true;
            try
            {
                _verificationData.Code = VerificationCode?.Trim();
                // A wrong code only shows a message; the timer keeps counting and the popup stays
                // open.
                if (!await _accountService.CheckVerificationCode(_verificationData))
                {
                    VerificationCodeStateMsg = "The code is not correct.";
                    return;
                }
                // The timer is stopped before the popup closes, so no further ticks update a popup
                // that is gone.
                _timer?.Stop();
                await _navService.HidePopup();
                // With no subscriber, the ?. skips the call; the address passed matches the method
                // the code was sent by.
                _accountService.VerificationDataForNewCustomers?.Invoke(true,
                    _verificationData.VerifyMethod == RegistrationConfirmationMethod.Sms ? _verificationData.CustomerPhone : _verificationData.CustomerEmail);
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            catch (Exception ex)
            {
                _loggingApiService.TrackError("Error checking the verification code", ex);
                VerificationCodeStateMsg = ex.Message;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Sends a new code and counts down its lifetime; once it runs out only a resend is offered.
        /// </summary>
        private async Task SendCode()
        {
            var result = await _configurationDataService.ResendVerificationCode(_verificationData);
            // Item1 is the send's success and Item3 its failure message. A failed send still
            // resets the clock but leaves the verify button off.
            VerificationCodeStateMsg = result.Item1 ? null : result.Item3;
            _codeSentAt = DateTime.Now;
            EnableVerifyButton = result.Item1;
            // The old timer is stopped before it is replaced, so a resend never leaves two timers
            // writing TimerText.
            _timer?.Stop();
            _timer = new Timers.Timer(1000);
            _timer.Elapsed += (sender, e) => ShowRemainingTime();
            _timer.Start();
            // It is called once directly, so the countdown text appears without waiting for the
            // first tick.
            ShowRemainingTime();
        }

        private void ShowRemainingTime()
        {
            // The cast truncates: a code sent 90.7 seconds ago gives 300 - 90 = 210 seconds left;
            // at 300 or more seconds the result is 0 or less.
            var remainingSeconds = CodeLifetimeInSeconds - (int)DateTime.Now.Subtract(_codeSentAt).TotalSeconds;
            if (remainingSeconds <= 0)
            {
                // At expiry the verify button goes off; CmdResendCode still sends a new code and
                // restarts the count.
                _timer.Stop();
                EnableVerifyButton = false;
                TimerText = "Your code has expired";
                return;
            }
            TimerText = $"This code will expire in {remainingSeconds} seconds";
        }
    }
}
