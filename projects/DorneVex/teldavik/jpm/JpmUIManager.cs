using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using TeldaVik.Qualatia;
using TeldaVik.Qualatia.Api;
using TeldaVik.Qualatia.Api.Model;
using TeldaVik.Qualatia.Services;
using TeldaVik.Profile;
using TeldaVik.Utils.Collections;
using TeldaVik.Configuration;

using DorneVex.Properties;
using DorneVex.UI.JPM;

using Profile = TeldaVik.Profile;




namespace teldavik.jpm {
	public class JpmUIManager {

		protected ProfileManager _pm;
		protected static JpmUIManager _instance;
		public static JpmServiceSync _serviceSync;
		protected JpmServiceSync _syncService;
		protected System.Threading.Timer _ttimer;

		/// <summary>
		/// The ProfileManager argument is used only on the first call. Later calls return the
		/// existing instance and ignore it.
		/// </summary>
		public static JpmUIManager getInstance( ProfileManager pm ) {
			if ( _instance == null ) {
				_instance = new JpmUIManager( pm );
			}
			return _instance;
		}

		private JpmUIManager( ProfileManager pm ) {
			this._pm = pm;
			// These subscriptions tie the manager to the ProfileManager for the life of the
			// process. They are never removed here.
			_pm.OnPasswordMigrationEvent += OnPasswordMigrationEventHandler;
			_pm.OnProfileLogoutEvent += OnProfileLogoutEventHandler;
			_pm.OnProfileChangedEvent += OnProfileChangedEventHandler;
			_syncService = JpmServiceSync.getInstance( pm );
		}


		DateTime _nextStopper = DateTime.MaxValue;
		frmChildMessenger frmMessenger = null;

		// PROFILE MAINTENANCE

		private void OnProfileChangedEventHandler( object sender, ProfileChangedEventArgs e ) {
			// Tracking is reported only for paired devices and only for child sessions. Parent
			// logins are not tracked.
			if ( e.Profile.profileManager.hasJpmPairing ) {
				if ( !e.ParentMode ) {
					StartTrackingChild( e.Profile.UUID, this._pm.JpmDeviceUuid, e.Profile.currentContingentSecs );
				}
			}
		}

		private void OnProfileLogoutEventHandler( object sender, ProfileLogoutEventArgs e ) {
			if ( e.Profile.profileManager.hasJpmPairing ) {
				if ( !e.ParentMode ) {
					StopTrackingChild( e.Profile.UUID, this._pm.JpmDeviceUuid, e.Profile.currentContingentSecs );
				}
			}
		}

		private void OnPasswordMigrationEventHandler( object sender, ProfilePasswordMigrationEventArgs e ) {
			if ( e.Profile.profileManager.hasJpmPairing ) {
				// The migration counts as committed only if the service acknowledged it.
				e.Commited = syncService.sendPasswordMigration( e.Profile.UUID, e.ClearPassword );
			}
		}


		// EVENT MANAGEMENT HERE

		public event EventHandler<NewDataSyncCompletedEventArgs> OnNewDataEvent;
		public event EventHandler<ControlMessageEventArgs> OnControlMessageEvent;

		void RaiseNewDataEvent( string data = "" ) {
			OnNewDataEvent?.Invoke( this, new NewDataSyncCompletedEventArgs( data ) );
		}
		public void RaiseControlMessageEvent( JpmMessage data ) {
			OnControlMessageEvent?.Invoke( this, new ControlMessageEventArgs( data ) );
		}

		public bool Connect( IWin32Window owner ) {
			// return boolean if this call succeeds:

			frmConnect _dlg = new frmConnect();
			if ( DialogResult.OK == _dlg.ShowDialog( owner ) ) {
				PairingResult ack = JpmServiceRegistration.getInstance( this._pm ).Connect( _dlg.PairingCode );
				if ( ack.ack ) {
					// store apikey, clientId, and JPM url, initiate syncing
					syncService.refreshSyncClientConfig( ack.dev_uuid, ack.secret );
					this._pm.JpmConnect( ack.dev_uuid, ack.secret );

					startSyncThread();

					return true;
				}
			}

			return false;

		}

		public bool ConnectHeadless( string code ) {
			// test API usage in code, without user interface

			PairingResult ack = JpmServiceRegistration.getInstance( this._pm ).Connect( code );
			if ( ack.ack ) {
				// store apikey, clientId, and JPM url, initiate syncing
				syncService.refreshSyncClientConfig( ack.dev_uuid, ack.secret );
				this._pm.JpmConnect( ack.dev_uuid, ack.secret );

				startSyncThread();

				return true;
			}
			return false;
		}



		public bool Disconnect( IWin32Window owner ) {
			// return boolean if this call succeeds:

			bool ack_result = false;
			if ( DialogResult.OK == MessageBox.Show( owner, Resources.tt_disconnect_from_jpm, Resources.tt_jpm_title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) ) {
				// Syncing stops before the service is told, so no tick runs against a pairing that
				// is being removed.
				stopSyncThread(); // stop transmitting device data:

				ack_result = syncService.Disconnect( this._pm.JpmDeviceUuid );
				if ( ack_result ) {
					// Local pairing data is cleared only when the service acknowledges. Otherwise
					// the device stays paired locally, but the timer remains stopped.
					this._pm.JpmDisconnect();
				}
			}

			return ack_result;

		}


		protected JpmServiceSync syncService {
			get {
				if ( _syncService == null ) {
					_syncService = JpmServiceSync.getInstance( this._pm );
				}
				return _syncService;
			}
		}



		public void SyncUpload( IWin32Window owner ) {
			if ( _pm.hasJpmPairing ) {
				syncService.uploadSync();
			}
		}

		public void reserveTimeIncentive( int contingent, string tempUUIDloggedOffChild = "" ) {
			// reserve a part of the granted screen time for the child:

			Profile.Profile prfl = this._pm.CurrentProfile;
			// The logged-off child UUID is used only when no profile is logged in. A logged-in
			// child's own UUID takes precedence, and a logged-in non-child does nothing.
			if ( prfl == null ) { if ( tempUUIDloggedOffChild == "" ) { return; } } else {
				if ( !prfl.isChild ) { return; }

				tempUUIDloggedOffChild = prfl.UUID;
			}
			syncService.InformRedemptionTime( tempUUIDloggedOffChild, this._pm.JpmDeviceUuid, contingent.ToString(), "reserved" );
		}

		public string assembleTimeLabel( out int reservableTime, string tempUUIDloggedOffChild = "" ) {
			// assemble credit label for the child

			int availableTime = 0;
			Profile.Profile prfl = this._pm.CurrentProfile;

			// The same rule for choosing the profile applies here. In the logged-off case the
			// first line stays at 0 min because no profile contingent is read.
			if ( prfl == null ) { if ( tempUUIDloggedOffChild == "" ) { reservableTime = 0; return ""; } } else {
				if ( !prfl.isChild ) { reservableTime = 0; return ""; }

				// Integer division truncates to whole minutes before Floor runs, so 150 seconds
				// shows as 2 min and 59 seconds as 0 min.
				availableTime = (int)Math.Floor( (double)( prfl.currentContingentSecs / 60 ) );
				tempUUIDloggedOffChild = prfl.UUID;
			}
			JpmRedemption rinfo = syncService.FetchRedemptionInfo( tempUUIDloggedOffChild, this._pm.JpmDeviceUuid );
			// No redemption info (the portal failed or sent none): no label and nothing to reserve.
			if ( rinfo == null ) { reservableTime = 0; return null; }
			// Both values come as strings from the service, and int.Parse throws on anything
			// non-numeric. Nothing in this method catches that.
			int reservedTime = int.Parse( rinfo.incentiveContingentReserved );
			int incentiveAvailable = int.Parse( rinfo.incentiveContingentAvailiable );
			// The time the child can still reserve is the granted incentive minus what is already
			// reserved. For example, 30 available and 10 reserved gives 20.
			reservableTime = incentiveAvailable - reservedTime;

			// State, how much time is available...:
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendLine( availableTime.ToString() + " min" );
			sb.AppendLine( incentiveAvailable.ToString() + " min" );
			sb.AppendLine( reservedTime.ToString() + " min" );
			return sb.ToString();
		}

		public void SyncDownload( IWin32Window owner = null ) {
			// The timer thread and UI calls can overlap. A second caller returns at once instead
			// of waiting, so one download and apply runs at a time.
			if ( !Monitor.TryEnter( this ) ) {
				return;
			}
			try {
				if ( this._pm.hasJpmPairing ) {
					JpmConfiguration jpmcfg = syncService.downloadSync();
					processJpmConfiguration( jpmcfg );

					List<JpmMessage> messages = syncService.fetchControlMessages();
					// Control messages are raised one event each, in the order the service
					// returned them.
					if ( messages.Count > 0 ) {
						processJpmMessages( messages );
					}
				}
			}
			catch ( ApiException ex ) {
				MessageBox.Show( ex.Message, "JPM Manager API", MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
			finally {
				// This is reached only after TryEnter succeeded, so Exit always matches an
				// acquired lock.
				Monitor.Exit( this );
			}
		}

		private void processJpmMessages( List<JpmMessage> messages ) {

			foreach ( JpmMessage jpmMessage in messages ) {
				RaiseControlMessageEvent( jpmMessage );
			}
		}

		protected bool processJpmConfiguration( JpmConfiguration cfg ) {
			if ( cfg == null ) { return ( false ); }
			try {
				// check whether to update:
				long oldVersion = this._pm.JpmDataVersion;
				// A non-numeric versionId throws into the catch below. That returns false without
				// storing a version, so the next sync tries again.
				long newVersion = long.Parse( cfg.versionId );

				// Only a strictly newer version is applied. An equal or older one falls through to
				// return true with nothing changed.
				if ( oldVersion < newVersion ) {
					// transfer data to ProfileManager object:
					this._pm.adminPasswordHash = cfg.adminPasswordLegacy;
					this._pm.adminPasswordHashBcrypt = cfg.adminPasswordBc;

					Dictionary<string, Profile.Profile> currentProfiles = new Dictionary<string, Profile.Profile>();
					foreach ( Profile.Profile p in this._pm.ProfilesList ) {
						// Add throws on a duplicate UUID, which aborts the whole update through
						// the catch.
						currentProfiles.Add( p.UUID, p );
					}
					Dictionary<string, Profile.Profile> currentProfilesAdmins = new Dictionary<string, Profile.Profile>();
					foreach ( Profile.Profile p in this._pm.ProfilesListAdmins ) {
						currentProfilesAdmins.Add( p.UUID, p );
					}

					this._pm.useSurftimeRestrictions = true; // needed for updating time quotas:
					bool timecontingentOldSetting = this._pm.useSurftimeRestrictions;
					bool adoptProfileTimeValues = false;
					foreach ( var profile in cfg.profiles ) {

						if ( bool.Parse( profile.isParentProfile ) ) {
							// Update administrator profile:
							Profile.Profile localProfile = null;
							if ( currentProfilesAdmins.TryGetValue( profile.uuid, out localProfile ) ) {
								profile.applyToProfile( this._pm, localProfile, true );
								// Removing the matched entry marks the profile as present on the
								// service. Whatever is left in the dictionary afterwards gets
								// deleted locally.
								currentProfilesAdmins.Remove( profile.uuid );
							} else {
								// create a profile locally:
								profile.createLocallyAdmin( this._pm );
							}
						} else {
							// is a child profile from here:

							Profile.Profile localProfile = null;
							if ( currentProfiles.TryGetValue( profile.uuid, out localProfile ) ) {
								bool hasTimevaluesChanged = profile.applyToProfile( this._pm, localProfile, false );
								if ( hasTimevaluesChanged ) {
									adoptProfileTimeValues = true;
								}
								// finish:
								currentProfiles.Remove( profile.uuid );
							} else {
								// create a profile locally:
								bool hasTimevaluesChanged = profile.createLocally( this._pm ); // which also checks on changes of time quotas
								if ( hasTimevaluesChanged ) {
									adoptProfileTimeValues = true;
								}
							}
						}
					}
					// adopt time quotas as flag "useSurftimeRestrictions" may have been set false while (re)creating profiles:
					if ( timecontingentOldSetting ) {
						if ( !adoptProfileTimeValues ) {
							// if no new time quotas have been transfered to the agent another final check is necessary:
							// are there any time quotas given for profiles or not? If not switch time quotas off as the
							// child has got unlimited time then instead of zero minutes.
							// which means another scan of the available profiles and their time quotas:
							this._pm.useSurftimeRestrictions = false; // -> was already true before in this scope
						}
					} else {
						// adapt whatever adoptProfileTimeValues says regarding time restrictions:
						this._pm.useSurftimeRestrictions = adoptProfileTimeValues;
					}
					// remove superfluous profiles:
					if ( currentProfiles.Count > 0 ) {
						string uuidCurrent = this._pm.CurrentProfile?.UUID ?? "";
						if ( currentProfiles.ContainsKey( uuidCurrent ) ) {
							// The logged-in profile is logged out before any removal, so a profile
							// is never deleted while in use.
							this._pm.Logout(); // logout first ( admin action on child profiles not allowed from within the child profile itself )
						}

						foreach ( var localAndNotImported in currentProfiles.Values ) {
							this._pm.removeProfile( localAndNotImported.UUID );
						}
					}
					if ( currentProfilesAdmins.Count > 0 ) {
						string uuidCurrent = this._pm.CurrentProfile?.UUID ?? "";
						if ( currentProfilesAdmins.ContainsKey( uuidCurrent ) ) {
							this._pm.Logout(); // logout first ( admin action on child profiles not allowed from within the child profile itself )
						}

						foreach ( var localAndNotImported in currentProfilesAdmins.Values ) {
							this._pm.removeAdminProfile( localAndNotImported.UUID );
						}
					}

					// load domains:
					DomainList whitelist = ConfigurationManager.getInstance().globalConfiguration.WhiteList;
					// The lists are replaced wholesale, not merged. A domain dropped on the
					// service disappears locally.
					whitelist.Clear();
					foreach ( var domain in cfg.whitelist ) {
						whitelist.addDomain( domain, true, true );
					}
					DomainList blacklist = ConfigurationManager.getInstance().globalConfiguration.BlackList;
					blacklist.Clear();
					foreach ( var domain in cfg.blacklist ) {
						blacklist.addDomain( domain, true, true );
					}
					// The version is stored only after profiles and lists are applied. A failure
					// earlier leaves the old version, and the update is retried.
					this._pm.JpmDataVersion = long.Parse( cfg.versionId );
					this._pm.isDirty = true; // save every information, even new config:
					// isDirty is forced so the save writes even when nothing else flagged a
					// change.
					this._pm.saveToStorage( "_default_" );

					// Listeners learn the new data version only after it is persisted.
					RaiseNewDataEvent( this._pm.JpmDataVersion.ToString() );
					return true;
				}
			}
			catch ( Exception ex ) {
				return ( false );
			}
			return ( true );
		}

		private static void TickTimer( object managerUntyped ) {
			// is running endlessly, presumes (!) that Thread is stopped when the timer quits

			JpmUIManager _instance = (JpmUIManager)			// gets back the "untyped" (object) _instance form a state object of the timer
				managerUntyped;								// so that all _instance vars are accessible again

			// The timer fires every 10 seconds, but real work runs only once _nextStopper has
			// passed, roughly every 10 minutes. While it holds DateTime.MaxValue, ticks do
			// nothing.
			if ( DateTime.Now >= _instance._nextStopper ) {
				// ready to stop right now, set tick marker for next round:
				_instance._nextStopper = DateTime.Now.AddMinutes( 10 );

				// elaborate the parts of the algorithm that access rendering:
				_instance.runTriggerAsync();
			}
		}

		protected void runTriggerAsync() {
			Action action = new Action( OnTriggerTimer );
			// Delegate BeginInvoke runs OnTriggerTimer on a thread-pool thread so the timer
			// callback returns at once. The EndInvoke callback completes the asynchronous call.
			action.BeginInvoke( ar => action.EndInvoke( ar ), null );
		}

		public void OnTriggerTimer() {
			// in any case, whether child or parent profile is logged in, sync with JPM

			SyncDownload();

			// check if to inform about expiry of contingent
			Profile.Profile prfl = this._pm.CurrentProfile;
			// Consumption is reported only while a child is logged in.
			if ( prfl != null ) { if ( prfl.isChild ) { ConsumedContingent( prfl.currentContingentSecs ); } }
		}

		/// <summary>
		/// The timer is created only once. The immediate sync below runs on every call, even when
		/// the timer already exists.
		/// </summary>
		public void startSyncThread() {
			// start thread of timer:
			if ( _ttimer == null ) {
				_nextStopper = DateTime.Now.AddMinutes( 10 );
				// Due time and period are both 10000 ms. This state object is what TickTimer casts
				// back to the manager.
				_ttimer = new System.Threading.Timer( TickTimer, this, 10000, 10000 );
			}
			// do one single execution for right now:
			OnTriggerTimer();
		}

		public void stopSyncThread() {
			// stop thread of timer: if the timer callback calls TickTimer then stop there before running the algorithm:
			_nextStopper = DateTime.MaxValue;

			// stop running threads:
			if ( _ttimer != null ) {
				// Change stops further callbacks before Dispose. A callback already running can
				// still finish.
				_ttimer?.Change( Timeout.Infinite, Timeout.Infinite );
				_ttimer?.Dispose();
				_ttimer = null;
			}
		}

		public void ShowTimeContingentExpiredDlg(ObviVio.AppController appController) {
			// show message window:
			frmChildExpandTimelimit _dlg = new frmChildExpandTimelimit( this );

			// set the "temporary" profile value for uuidLastLogin
			_dlg.uuidLastLogin = "uuid_needed_for_notlogged";

			// enable child profile logon again:
			DialogResult childDecision = _dlg.ShowDialog();
			switch ( childDecision ) {
				case DialogResult.Abort: {
						MessageBox.Show( "Need UUID for Child" );
						ShowMessenger( _dlg.uuidLastLogin , appController);
						break;
					}
				case DialogResult.Retry: {
					ObviVio.AppController.getInstance().doChildLogin();
					break;
				}
			}
		}

		public JpmRedemption FetchRedemptionInfo( string uuidChild, string uuidDevice ) {
			// wrapper
			return syncService.FetchRedemptionInfo( uuidChild, uuidDevice );
		}

		public bool InformRedemptionTime( string uuidChild, string uuidDevice, string contingent, string operation ) {
			// wrapper
			return syncService.InformRedemptionTime( uuidChild, uuidDevice, contingent, operation );
		}

		public bool StartTrackingChild( string uuidChild, string uuidDevice, int contingent ) {
			// wrapper
			return syncService.StartTrackingChild( uuidChild, uuidDevice, contingent.ToString() );
		}

		public bool StopTrackingChild( string uuidChild, string uuidDevice, int contingent ) {
			// wrapper
			return syncService.StopTrackingChild( uuidChild, uuidDevice, contingent.ToString() );
		}

		public bool ConsumedContingent( int contingent ) {
			// wrapper: only to be executed when child is logged in

			if ( this._pm.hasJpmPairing ) {
				Profile.Profile prfl = this._pm.CurrentProfile;
				if ( prfl != null ) { if ( prfl.isChild ) { return syncService.ConsumedContingent( prfl.UUID, this._pm.JpmDeviceUuid, contingent.ToString() ); } }
			}
			return false;
		}

		public void RequestUrlWhitelisting( string url ) {
			// wrapper
			syncService.sendRequestForWhitelisting( url );
		}

		public void ShowMessenger( string profileUuid, ObviVio.AppController appController ) {
			// wrapper
			string fetchURL = syncService.getMessengerUrl( profileUuid );

			// An empty URL means there is nothing to open, and no download is started.
			if ( fetchURL != "" ) { appController.CallDownloadUrl( fetchURL ); }
			return;
		}

		public bool JpmTryToExtendSurfTime() {
			// if current profile is child check whether extension contingent is reserved otherwise exit returning false

			Profile.Profile prfl = this._pm.CurrentProfile;
			if ( prfl != null ) { if ( !prfl.isChild ) { return false; } } else { return false; }

			int reservedTime = prfl.contingentIncentiveReserved;
			// The reserved time moves into the extra contingent and the reservation is reset to 0,
			// so the same minutes cannot be redeemed twice locally.
			if ( reservedTime > 0 ) {
				prfl.surfTimeContingent.addExtraContingent( reservedTime );
				prfl.contingentIncentiveReserved = 0;
				syncService.InformRedemptionTime( prfl.UUID, this._pm.JpmDeviceUuid, reservedTime.ToString(), "redeemeds" );
				return true;
			}
			return false;
		}

		public void ForgetToken() {
			// remove pairingdata from remote/central devicemanager
			syncService.ForgetToken();
		}

	}
}
