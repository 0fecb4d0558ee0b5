/*
 * Builds an IIdeRmiManager whose sub-managers match what a given firmware version supports. With
 * no version it returns a NullIdeRmiManager and wires nothing. Otherwise it compares the version
 * against four thresholds, newest first. A manager picked by a newer threshold is kept, and older
 * thresholds only fill slots that are still empty. Any slot left empty then gets its Null variant,
 * and each of the nine managers is linked both ways with one OnlineIdeRmiManager before it is
 * returned.
 */
using System;
using Ixbeza.IEC61131.IdeMotion;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.IdeMotion.Communication;
using Ixbeza.IEC61131.IdeMotion.TestMove;


namespace Ixbeza.IEC61131.IdeMotion
{
    public static class IdeRmiManagerFactory
    {

        /// <summary>
        /// Each call creates a new OnlineIdeRmiManager and a new set of managers, so nothing is
        /// shared between the objects returned by separate calls.
        /// </summary>
        public static IIdeRmiManager GetRmiManager(ProductVersion firmware)
        {
            if (firmware == null) return new NullIdeRmiManager();

            OnlineIdeRmiManager rmiManager = new OnlineIdeRmiManager();

            // All slots start null. A null slot means no threshold has chosen a variant yet, and
            // every later block tests for this before assigning.
            TuningManager tuningManager = null;
            TestMoveManager testMoveManager = null;
            IdeServoNetManager servoNetManager = null;
            IdeAxisManager axisManager = null;
            IdeAlarmManager alarmManager = null;
            IdeIoManager ioManager = null;
            ControllerSystemManager systemManager = null;
            PnManager pnManager = null;
            ConfigFilesManager configFilesManager = null;

            // Version thresholds. In the checks below, threshold.CompareTo(firmware) <= 0 means
            // firmware is equal to or newer than that threshold.
            var firmware123 = ProductVersionFactory.GetProductVersion(RmiVersionNumbers.OneOhOh);
            var firmware140 = ProductVersionFactory.GetProductVersion(RmiVersionNumbers.OneOhFour);
            var firmware150 = ProductVersionFactory.GetProductVersion(RmiVersionNumbers.OneOneOh);
            var firmware171 = ProductVersionFactory.GetProductVersion(RmiVersionNumbers.OneOneThree);

            //firmware171  オンラインファイル転送機能 / PN管理情報単体 読み込み・書き込みの利用開始バージョン
            if (firmware171.CompareTo(firmware) <= 0)
            {
                if (pnManager == null)
                {
                    pnManager = new OnlinePnManagerAllReadWrite();
                }
            }

            //firmware150  PN管理情報全体 読み込みの利用開始バージョン( 個別へのアクセスが未対応 )
            if ((firmware150.CompareTo(firmware) <= 0) && (pnManager == null))
            {
                // Reached only when firmware is at or above firmware150 but below firmware171,
                // because at firmware171 or newer pnManager is already set.
                pnManager = new OnlinePnManagerAllRead();
            }

            //firmware140 まではローテリー軸のテスト移動機能がなかったため、IEC版IDEとのRmiの差異の考慮が必要です
            if (firmware140.CompareTo(firmware) <= 0)
            {
                if (testMoveManager == null)
                {
                    testMoveManager = new OnlineTestMoveManagerWithRotary();
                }
            }

            // Example: with firmware at or above firmware140, systemManager gets the gateway
            // variant here and testMoveManager gets the rotary variant above. The firmware123
            // block then leaves both unchanged.
            if (firmware140.CompareTo(firmware) <= 0)
            {
                if (systemManager == null)
                {
                    systemManager = new OnlineControllerSystemManagerWithGateway();                    
                }
            }

            // Baseline variants for firmware at or above firmware123. Each assignment fills only a
            // slot that the newer thresholds left null. pnManager is still null here only when
            // firmware is below firmware150, so OnlinePnManagerIndividual covers that range.
            if (firmware123.CompareTo(firmware) <= 0)
            {
                if (testMoveManager == null)
                {
                    testMoveManager = new OnlineTestMoveManager();
                }

                if (tuningManager == null)
                {
                    tuningManager = new OnlineTuningManager();
                }

                if (servoNetManager == null)
                {
                    servoNetManager = new OnlineServoNetManager();
                }

                if (axisManager == null)
                {
                    axisManager = new OnlineIdeAxisManager();
                }

                if (alarmManager == null)
                {
                    alarmManager = new OnlineIdeAlarmManager();
                }

                if (ioManager == null)
                {
                    ioManager = new OnlineIdeIoManager();
                }

                if (systemManager == null)
                {
                    systemManager = new OnlineControllerSystemManager();
                }

                if (pnManager == null)
                {
                    pnManager = new OnlinePnManagerIndividual();
                }

                if (configFilesManager == null)
                {
                    configFilesManager = new OnlineConfigFilesManager();
                }
            }

            // When firmware is below firmware123, every slot is still null at this point and all
            // nine get Null variants. This fallback makes every manager non-null before the wiring
            // calls below use it.
            if (testMoveManager == null)
            {
                testMoveManager = new NullTestMoveManager();
            }
            // The manager gets a back reference to rmiManager, and rmiManager stores the manager,
            // which links them both ways. The same pair of calls repeats for every slot below.
            testMoveManager.SetRmiManager(rmiManager);
            rmiManager.SetTestMoveManager(testMoveManager);

            if (tuningManager == null)
            {
                tuningManager = new NullTuningManager();
            }
            tuningManager.SetRmiManager(rmiManager);
            rmiManager.SetTuningManager(tuningManager);

            if (servoNetManager == null)
            {
                servoNetManager = new NullServoNetManager();
            }
            servoNetManager.SetRmiManager(rmiManager);
            rmiManager.SetServoNetManager(servoNetManager);

            if (axisManager == null)
            {
                axisManager = new NullIdeAxisManager();
            }
            axisManager.SetRmiManager(rmiManager);
            rmiManager.SetAxisManager(axisManager);

            if (alarmManager == null)
            {
                alarmManager = new NullIdeAlarmManager();
            }
            alarmManager.SetRmiManager(rmiManager);
            rmiManager.SetAlarmManager(alarmManager);

            if (ioManager == null)
            {
                ioManager = new NullIdeIoManager();
            }
            ioManager.SetRmiManager(rmiManager);
            rmiManager.SetIoManager(ioManager);

            if (systemManager == null)
            {
                systemManager = new NullControllerSystemManager();
            }
            systemManager.SetRmiManager(rmiManager);
            rmiManager.SetSystemManager(systemManager);

            if (pnManager == null)
            {
                pnManager = new NullPnManager();
            }
            pnManager.SetRmiManager(rmiManager);
            rmiManager.SetPnManager(pnManager);

            if (configFilesManager == null)
            {
                configFilesManager = new NullConfigFilesManager();
            }
            configFilesManager.SetRmiManager(rmiManager);
            rmiManager.SetConfigFilesManager(configFilesManager);

            // Every one of the nine slots is set at this point, each with an Online or Null
            // variant chosen by the firmware version.
            return rmiManager;
        }
    }
}
