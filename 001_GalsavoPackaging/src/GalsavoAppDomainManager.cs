/*
 * Configures new application domains when the runtime loads this class as their domain manager.
 * InitializeNewDomain names the domain and sets its application base and private probing path to
 * this assembly's folder. The HostSecurityManager property returns a GalsavoHostSecurityManager.
 * Its ProvideAppDomainEvidence adds that folder's URL and the MyComputer zone to the evidence for
 * the domain.
 */
using System;

using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;

namespace Galsavo.Packaging
{
    [Guid("E60B5704-9B74-4c6e-8E20-C0624F964FD6")]
    [ComVisibleAttribute(false)]
    [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.Infrastructure)]
    [SecurityPermissionAttribute(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.Infrastructure)]
    [SecurityCritical]
    public class GalsavoAppDomainManager : AppDomainManager
    {
        /// <summary>
        /// Created once in the constructor and returned on every read of HostSecurityManager.
        /// </summary>
        private HostSecurityManager mySecurityManager = null;
        public GalsavoAppDomainManager()
        {
            this.mySecurityManager = new GalsavoHostSecurityManager();
        }
        [SecurityCritical]
        public override void InitializeNewDomain(AppDomainSetup appDomainInfo)
        {
            string thisAssemblyPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            
            this.InitializationFlags = AppDomainManagerInitializationOptions.RegisterWithHost;

            // The application base and the private bin path are both set to this assembly's
            // folder, so dependent assemblies are probed beside it.
            appDomainInfo.ApplicationName = "GalsavoPackageLib";
            // コード実行フォルダ
            appDomainInfo.ApplicationBase = thisAssemblyPath;
            // プライベートバインディングフォルダ
            appDomainInfo.PrivateBinPath = thisAssemblyPath;
        }

        public override HostSecurityManager HostSecurityManager
        {
            [SecurityCritical]
            get
            {
                return this.mySecurityManager;
            }
        }
    }

    [SecurityCritical]
    class GalsavoHostSecurityManager : HostSecurityManager
    {
        [SecurityCritical]
        public override Evidence ProvideAppDomainEvidence(Evidence inputEvidence)
        {
            // 入力された証拠をコピー
            Evidence outputEvidence = new Evidence(inputEvidence);
            // 実行フォルダ取得
            string thisAssemblyPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            // 実行フォルダのURL情報
            Url currentLocationUrl = new Url(thisAssemblyPath);
            // URL情報を証拠へ追加
            outputEvidence.AddHostEvidence(currentLocationUrl);
            // 実行コンピュータ情報
            Zone currentLocationZone = new Zone(SecurityZone.MyComputer);
            // 証拠へ追加
            outputEvidence.AddHostEvidence(currentLocationZone);
            // The input evidence is copied first, so the caller's object stays unchanged. The
            // returned copy gains the URL and zone host entries.
            return outputEvidence;
        }
    }

}
