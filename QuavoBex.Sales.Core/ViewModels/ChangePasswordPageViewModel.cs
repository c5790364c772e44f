/*
 * Runs a two-stage password reset from a ChangePasswordUIModel passed in at navigation. InitCode
 * fills the message and starts a one-second timer. The timer's handler runs on a timer thread,
 * compares the time since startDate with timeoutInSeconds, and updates TimerText and the paired
 * timeout flags. ExecuteCheckCode sends a 5-character code to the configuration service; when a
 * new code comes back, it switches to the password stage with a 180-second window.
 * ExecuteReSetPassword sends that returned code with the new password, so a successful check must
 * run first. ResendCode asks for another code and restarts the countdown.
 */
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIEnums;
using QuavoBex.Sales.Core.UIModels;
using Timers = System.Timers;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// Two-stage password reset: first the emailed or texted 5-character code is checked, then a
    /// new password is entered before a second countdown ends.
    /// </summary>
    public class ChangePasswordPageViewModel : BaseViewModel<ChangePasswordUIModel>
    {
        /// <summary>
        /// Used only by ResendCode, which asks it for a new code for the stored mobile or email
        /// value.
        /// </summary>
        private readonly Services.Interfaces.IAccountService _accountService;

        #region Contractors

        public ChangePasswordPageViewModel(
            INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService,
            Services.Interfaces.IAccountService accountService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _accountService = accountService;
        }

        #endregion Contractors

        #region Override Methods 'Navigationable'

        /// <summary>
        /// The model comes from navigation and supplies the mode, the contact value and the initial
        /// expiry text.
        /// </summary>
        protected override async Task InitCode(ChangePasswordUIModel changePasswordModel)
        {
            IsBusy = true;
            ChangePasswordModel = changePasswordModel;
            // This text shows only until the first tick, about a second later, replaces it with
            // the computed countdown.
            TimerText = changePasswordModel.CodeExpireIn;
            // MessageText still holds its template with {0} and {1}, so formatting it again on a
            // later init would find no placeholders left.
            MessageText = string.Format(MessageText, ChangePasswordModel.Mode.ToString().ToLower(), ChangePasswordModel.MobileOrEmailvalue);
            // The countdown is measured from startDate, which is set when the view model is
            // constructed, so any time before init also counts.
            StartTimer();
            IsBusy = false;
        }

        #endregion Override Methods 'Navigationable'

        #region Properties

        #region isTimedOut

        private bool _isTimedOut;

        /// <summary>
        /// Set true by the tick handler once the limit passes; a successful code check and
        /// ResendCode set it back to false.
        /// </summary>
        public bool isTimedOut
        {
            get => _isTimedOut;
            set
            {
                _isTimedOut = value;
                OnPropertyChanged(nameof(isTimedOut));
            }
        }

        #endregion isTimedOut

        #region isNotTimedOut

        /// <summary>
        /// Starts true to match _isTimedOut starting false; the two flags are always set as a pair.
        /// </summary>
        private bool _isNotTimedOut = true;

        public bool isNotTimedOut
        {
            get => _isNotTimedOut;
            set
            {
                _isNotTimedOut = value;
                OnPropertyChanged(nameof(isNotTimedOut));
            }
        }

        #endregion isNotTimedOut

        #region isCodeValidated

        private bool _isCodeValidated;

        /// <summary>
        /// Chooses which countdown wording the tick handler writes. Only a successful
        /// ExecuteCheckCode sets it, and nothing in this class sets it back to false.
        /// </summary>
        public bool isCodeValidated
        {
            get => _isCodeValidated;
            set
            {
                _isCodeValidated = value;
                OnPropertyChanged(nameof(isCodeValidated));
            }
        }

        #endregion isCodeValidated

        #region isCodeInValidated

        /// <summary>
        /// Mirrors isCodeValidated with the opposite value so the view can bind visibility to
        /// either without a converter.
        /// </summary>
        private bool _isCodeInValidated = true;

        public bool isCodeInValidated
        {
            get => _isCodeInValidated;
            set
            {
                _isCodeInValidated = value;
                OnPropertyChanged(nameof(isCodeInValidated));
            }
        }

        #endregion isCodeInValidated

        #region ResetCode

        private string _ResetCode;

        /// <summary>
        /// Bound to the code entry, then overwritten with the code returned by the service, which
        /// ExecuteReSetPassword sends as NewCode.
        /// </summary>
        public string ResetCode
        {
            get { return _ResetCode; }
            set
            {
                _ResetCode = value;
                OnPropertyChanged(nameof(ResetCode));
            }
        }

        #endregion ResetCode

        #region TimerText

        private string _TimerText = "";

        /// <summary>
        /// Written by InitCode and by the tick handler, which runs on a timer thread rather than
        /// the UI thread.
        /// </summary>
        public string TimerText
        {
            get { return _TimerText; }
            set
            {
                _TimerText = value;
                OnPropertyChanged(nameof(TimerText));
            }
        }

        #endregion TimerText

        #region Timeout

        /// <summary>
        /// Countdown limit in seconds, measured from startDate; it is lowered to 180 once the code
        /// is accepted.
        /// </summary>
        private int timeoutInSeconds = 650;
        /// <summary>
        /// When the countdown began: the code was sent, sent again, or accepted.
        /// </summary>
        private DateTime startDate = DateTime.Now;
        /// <summary>
        /// Created without a handler and never started; the first StartTimer stops it and replaces
        /// it.
        /// </summary>
        private Timers.Timer timer = new Timers.Timer(1000);

        /// <summary>
        /// The old timer is stopped and a new one created, so the elapsed handler is attached once
        /// per StartTimer call.
        /// </summary>
        private void StartTimer()
        {
            timer.Stop();
            // A new timer is built each time so the handler is attached to a fresh instance rather
            // than stacked on the old one.
            var timerHelper = new Timers.Timer(1000);
            timerHelper.Elapsed += new Timers.ElapsedEventHandler(_timer_Elapsed);
            // Setting Enabled already starts the timer; the Start call below leaves it running.
            timerHelper.Enabled = true;
            timer = timerHelper;
            timer.Start();
        }

        /// <summary>
        /// Runs on a timer thread once a second. For example, 600 seconds elapsed of 650 shows
        /// "expire in 50 seconds".
        /// </summary>
        private void _timer_Elapsed(object sender, Timers.ElapsedEventArgs e)
        {
            // The remaining time comes from the clock difference rather than from counting ticks,
            // so a late or skipped tick does not make the countdown drift.
            var timeElapsedInSeconds = DateTime.Now.Subtract(startDate).TotalSeconds;
            // The cast truncates, so at 10.9 seconds elapsed of 650 the text reads 640.
            var remainingSeconds = timeoutInSeconds - (int)timeElapsedInSeconds;

            // Strictly greater, so at exactly the limit the countdown shows 0 seconds rather than
            // expiring.
            if (timeElapsedInSeconds > timeoutInSeconds)
            {
                // Stopping here keeps the expired text in place. Only StartTimer, or the
                // timer.Start in a successful code check, brings the countdown back.
                timer.Stop();
                TimerText = $"Your code has expired";
                isTimedOut = true;
                isNotTimedOut = false;
            }
            else
            {
                // Both wordings use the same remainingSeconds: out of 650 while the code is
                // pending, and out of 180 once it is accepted.
                if (isCodeValidated)
                {
                    TimerText = $"Please enter new password within {remainingSeconds.ToString()} seconds";
                }
                else
                {
                    TimerText = $"This code will expire in {remainingSeconds.ToString()} seconds";
                }
            }
        }

        #endregion

        #region PasswordField1

        private string _PasswordField1 = "";

        /// <summary>
        /// Compared with PasswordField2 in ExecuteReSetPassword and sent as the new password when
        /// they match.
        /// </summary>
        public string PasswordField1
        {
            get { return _PasswordField1; }
            set
            {
                _PasswordField1 = value;
                OnPropertyChanged(nameof(PasswordField1));
            }
        }

        #endregion PasswordField1

        #region PasswordField2

        private string _PasswordField2 = "";

        public string PasswordField2
        {
            get { return _PasswordField2; }
            set
            {
                _PasswordField2 = value;
                OnPropertyChanged(nameof(PasswordField2));
            }
        }

        #endregion PasswordField2

        #region PasswordState

        private InputStates _passwordState;

        /// <summary>
        /// Reset to Default at the start of each reset attempt and set to Danger when validation
        /// fails.
        /// </summary>
        public InputStates PasswordState
        {
            get => _passwordState;
            set
            {
                _passwordState = value;
                OnPropertyChanged(nameof(PasswordState));
            }
        }

        #endregion PasswordState

        #region PasswordStateMsg

        private string _passwordStateMsg;

        public string PasswordStateMsg
        {
            get => _passwordStateMsg;
            set
            {
                _passwordStateMsg = value;
                OnPropertyChanged(nameof(PasswordStateMsg));
            }
        }

        #endregion PasswordStateMsg

        #region ResetCodeState

        private InputStates _ResetCodeState;

        /// <summary>
        /// Only ExecuteCheckCode writes this, and only to Danger, for a wrong length or a rejected
        /// code.
        /// </summary>
        public InputStates ResetCodeState
        {
            get => _ResetCodeState;
            set
            {
                _ResetCodeState = value;
                OnPropertyChanged(nameof(ResetCodeState));
            }
        }

        #endregion ResetCodeState

        #region ResetCodeStateMsg

        private string _ResetCodeStateMsg;

        public string ResetCodeStateMsg
        {
            get => _ResetCodeStateMsg;
            set
            {
                _ResetCodeStateMsg = value;
                OnPropertyChanged(nameof(ResetCodeStateMsg));
            }
        }

        #endregion ResetCodeStateMsg

        #region MessageText

        /// <summary>
        /// {0} takes the mode in lower case and {1} the mobile or email value, so a mode of Email
        /// reads "your email (...)".
        /// </summary>
        private string _MessageText = "We have sent you a code to your {0} ({1}). Please enter it here:";

        public string MessageText
        {
            get { return _MessageText; }
            set
            {
                _MessageText = value;
                OnPropertyChanged(nameof(MessageText));
            }
        }

        #endregion MessageText

        #region ChangePasswordModel

        private ChangePasswordUIModel _ChangePasswordModel;

        public ChangePasswordUIModel ChangePasswordModel
        {
            get { return _ChangePasswordModel; }
            set
            {
                _ChangePasswordModel = value;
                OnPropertyChanged(nameof(ChangePasswordModel));
            }
        }

        #endregion ChangePasswordModel

        #endregion Properties

        #region Commands

        #region check code command



        private Command _checkCode;

        /// <summary>
        /// Created once on first access and bound by the view to run ExecuteCheckCode.
        /// </summary>
        public Command checkCode
        {
            get
            {
                return _checkCode ??
                    (_checkCode =
                        new Command(async () => await ExecuteCheckCode())
                    );
            }
        }


        #endregion check code command

        #region send ResetCode command

        private Command _reSetPassword;

        public Command reSetPassword
        {
            get
            {
                return _reSetPassword ??
                    (_reSetPassword =
                        new Command(async () => await ExecuteReSetPassword())
                    );
            }
        }


        #endregion send ResetCode command

        #region ResendCode command

        private Command _ReSendCode;

        /// <summary>
        /// Stops the countdown so no more ticks update this page, then goes back without re-running
        /// the previous page's init.
        /// </summary>
        public Command ReSendCode
        {
            get
            {
                return _ReSendCode ??
                    (_ReSendCode =
                        new Command(async () =>
                        {
                            timer.Stop();
                            await _navService.GoBack(callPreviousPagesInit: false);
                        })
                    );
            }
        }

        #endregion ResendCode command

        #endregion Commands

        #region Methods

        #region CheckCode

        /// <summary>
        /// A 4-character entry such as "1234" never reaches the service and only shows the length
        /// message. After a failed call the code stage stays active, so the user can try again.
        /// </summary>
        public async Task ExecuteCheckCode()
        {
            IsBusy = true;

            // Only a code of exactly 5 characters is sent to the service; a null code counts as
            // wrong length.
            if (ResetCode?.Length == 5)
            {
                try
                {
                    var result = await _configurationDataService.CheckResetCodeAndGenerateNewGuid(ResetCode);
                    // On success the entered code is replaced by the returned one, which later
                    // goes to ResetPassword as NewCode; an empty result means the code was
                    // rejected.
                    ResetCode = result.NewCode;
                    if (!string.IsNullOrEmpty(ResetCode))
                    {
                        // The timeout flags are reset as well, so a code accepted after the
                        // display had expired switches back to the active state.
                        timer.Stop();
                        isCodeValidated = true;
                        isCodeInValidated = false;
                        isNotTimedOut = true;
                        isTimedOut = false;
                        // Gives 180 seconds from now for entering the new password.
                        timeoutInSeconds = 180;
                        startDate = DateTime.Now;
                        timer.Start();
                    }
                    else
                    {
                        ResetCodeState = InputStates.Danger;
                        ResetCodeStateMsg = $"Code is not correct";
                    }
                }
                catch (OfflineException)
                {
                    IsBusy = false;
                    await _navService.ShowOfflinePage();
                }
                catch (System.Exception e)
                {
                    _loggingApiService.TrackError($"Error Check Reset Code And Generate NewGuid", e);
                    IsBusy = false;
                    await _dialogService.ShowMessage(e.Message, "Error");
                }
            }
            else
            {
                ResetCodeState = InputStates.Danger;
                ResetCodeStateMsg = $"Please enter a 5 digits Code";
            }

            // Clears busy on the success and wrong-length paths; the catches have already cleared
            // it, so repeating it there changes nothing.
            IsBusy = false;

        }

        #endregion CheckCode

        #region ReSetPassword

        /// <summary>
        /// Sends ResetCode as NewCode without checking isCodeValidated or the countdown itself. It
        /// therefore relies on a successful ExecuteCheckCode having replaced the entered code.
        /// </summary>
        public async Task ExecuteReSetPassword()
        {
            IsBusy = true;

            // Earlier errors are cleared before validating again.
            PasswordState = InputStates.Default;
            PasswordStateMsg = string.Empty;

            // The empty check comes first, so two empty fields report "Password is empty" rather
            // than a mismatch.
            if (string.IsNullOrEmpty(PasswordField1))
            {
                PasswordState = InputStates.Danger;
                PasswordStateMsg = "Password is empty";
                IsBusy = false;
                return;
            }
            else if (PasswordField1 != PasswordField2)
            {
                PasswordState = InputStates.Danger;
                PasswordStateMsg = "Passwords do not match";
                IsBusy = false;
                return;
            }

            try
            {
                // A false result skips this block and reaches the final IsBusy reset with no
                // message shown.
                if(await _configurationDataService.ResetPassword(new ResetCodeDto
                {
                    NewCode = ResetCode,
                    NewPassword = PasswordField1
                }))
                {
                    // Stops the countdown, goes back twice to leave this page and the one before
                    // it, then confirms the change.
                    timer.Stop();
                    await _navService.GoBack(callPreviousPagesInit: false);
                    await _navService.GoBack(callPreviousPagesInit: false);
                    await _dialogService.ShowMessageBox("Password has been changed", "Info");
                    // Returns with IsBusy still true; only failures and a false result reach the
                    // reset below.
                    return;
                }
            }
            catch (OfflineException)
            {
                IsBusy = false;
                await _navService.ShowOfflinePage();
            }
            catch (System.Exception e)
            {
                
                _loggingApiService.TrackError($"Error changing password", e);
                IsBusy = false;
                await _dialogService.ShowMessage(e.Message, "Error");
            }
            IsBusy = false;
        }

        /// <summary>
        /// Keeps the current limit: 650 seconds before a code is accepted, 180 after. Only the
        /// start time is reset.
        /// </summary>
        public async Task ResendCode()
        {
            await _accountService.ResetPawwsord(ChangePasswordModel.MobileOrEmailvalue);
            // The new code has its full time again.
            startDate = DateTime.Now;
            isTimedOut = false;
            isNotTimedOut = true;
            // The timer stopped on expiry is replaced by a new one rather than restarted.
            StartTimer();
        }

        #endregion ReSetPassword

        #endregion Methods
    }
}
