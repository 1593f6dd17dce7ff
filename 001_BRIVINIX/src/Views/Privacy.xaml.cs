/*
 * Shows a fixed privacy policy on a page by handing a block of HTML to a web view. The constructor
 * holds all of the page's logic. It builds the page's controls from its XAML, wraps the embedded
 * markup in an HtmlWebViewSource and assigns that source to the web view field named web. Nothing
 * is loaded from a file or the network, and the text cannot change at run time, so changing the
 * policy means editing the string literal and rebuilding. The XamlCompilation attribute has the
 * page's XAML compiled at build time, so errors in that markup show up when building rather than
 * when the page opens.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIVINIX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Privacy : ContentPage
    {
        /// <summary>
        /// Runs once for each Privacy instance and takes no arguments. Its steps must stay in this
        /// order: controls first, then the source, then the assignment. Every instance gets its own
        /// HtmlWebViewSource. All of them share one string, because a verbatim literal is a
        /// compile-time constant and is interned rather than rebuilt on each construction.
        /// </summary>
        public Privacy()
        {
            // Builds the controls declared in the page's XAML and assigns the named ones to their
            // generated fields, including web. It has to run before web is touched. Until then
            // that field is null, and the assignment at the end of the constructor would throw a
            // NullReferenceException. Any later code here that reads a named control must also
            // come after this call.
            InitializeComponent();
            // HtmlWebViewSource carries the markup itself rather than an address, so the web view
            // renders the string directly. Only Html is filled in and BaseUrl stays unset. That
            // does no harm here, because the markup has no anchors, images or style sheets with
            // relative paths to resolve. A relative reference placed in the markup would have
            // nothing to resolve against unless BaseUrl were set as well.
            var html = new HtmlWebViewSource();
            // This is a verbatim string, so a double quote would end it. Attribute values
            // therefore use single quotes, and a literal double quote in the text would have to be
            // doubled. Curly quotes and apostrophes are written as HTML entities such as &ldquo;
            // and &rsquo; rather than as raw characters. Each paragraph that holds only &nbsp;
            // acts as a blank spacer line, because an empty p element collapses to nothing. The
            // indentation at the start of each continuation line is sent with the HTML but
            // collapses as whitespace when rendered. The closing paragraph of two line breaks
            // leaves space under the last paragraph, so it does not sit flush with the bottom
            // edge. A font-weight of 400 is normal weight, which leaves the headings in strong as
            // the only bold text.
            html.Html = @"<p><span style='font-weight: 400;'>This app is provided by Tollway Operations Ltd (TOL) at no cost and is intended for use as is.</span></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><span style='font-weight: 400;'>This page is used to inform website visitors regarding our policies with the collection, use, and disclosure of Personal Information if anyone decided to use our Service.</span></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><span style='font-weight: 400;'>If you choose to use our Service, then you agree to the collection and use of information in relation to this policy. The Personal Information that we collect is used for providing and improving the Service. We will not use or share your information with anyone except as described in this Privacy Policy.</span></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><span style='font-weight: 400;'>The terms used in this Privacy Policy have the same meanings as in our Terms and Conditions, unless otherwise defined in this Privacy Policy.</span></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><strong>Information Collection and Use</strong></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><span style='font-weight: 400;'>For a better experience, while using our Service, we may require you to provide us with certain personally identifiable information. The information that we request is will be retained by us and used as described in this privacy policy.</span></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><span style='font-weight: 400;'>The app does use third party services that may collect information used to identify you.</span></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><strong>Log Data</strong></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><span style='font-weight: 400;'>We want to inform you that whenever you use our Service, in a case of an error in the app we collect data and information (through third party products) on your phone called Log Data. This Log Data may include information such as your device Internet Protocol (&ldquo;IP&rdquo;) address, device name, operating system version, the configuration of the app when utilizing our Service, the time and date of your use of the Service, and other statistics.</span></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><strong>Cookies</strong></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><span style='font-weight: 400;'>Cookies are files with a small amount of data that are commonly used as anonymous unique identifiers. These are sent to your browser from the websites that you visit and are stored on your device&rsquo;s internal memory.</span></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><span style='font-weight: 400;'>This Service does not use these &ldquo;cookies&rdquo; explicitly. However, the app may use third party code and libraries that use &ldquo;cookies&rdquo; to collect information and improve their services. You have the option to either accept or refuse these cookies and know when a cookie is being sent to your device. If you choose to refuse our cookies, you may not be able to use some portions of this Service.</span></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><strong>Service Providers</strong></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><span style='font-weight: 400;'>We may employ third-party companies and individuals due to the following reasons:</span></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><span style='font-weight: 400;'>To facilitate our Service;</span></p>
                                <p><span style='font-weight: 400;'>To provide the Service on our behalf;</span></p>
                                <p><span style='font-weight: 400;'>To perform Service-related services; or</span></p>
                                <p><span style='font-weight: 400;'>To assist us in analyzing how our Service is used.</span></p>
                                <p><span style='font-weight: 400;'>We want to inform users of this Service that these third parties have access to your Personal Information. The reason is to perform the tasks assigned to them on our behalf. However, they are obligated not to disclose or use the information for any other purpose.</span></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><strong>Security</strong></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><span style='font-weight: 400;'>We value your trust in providing us your Personal Information, thus we are striving to use commercially acceptable means of protecting it. But remember that no method of transmission over the internet, or method of electronic storage is 100% secure and reliable, and we cannot guarantee its absolute security.</span></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><strong>Links to Other Sites</strong></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><span style='font-weight: 400;'>This Service may contain links to other sites. If you click on a third-party link, you will be directed to that site. Note that these external sites are not operated by us. Therefore, we strongly advise you to review the Privacy Policy of these websites. We have no control over and assume no responsibility for the content, privacy policies, or practices of any third-party sites or services.</span></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><strong>Children&rsquo;s Privacy</strong></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><span style='font-weight: 400;'>These Services do not address anyone under the age of 13. We do not knowingly collect personally identifiable information from children under 13. In the case we discover that a child under 13 has provided us with personal information, we immediately delete this from our servers. If you are a parent or guardian and you are aware that your child has provided us with personal information, please contact us so that we will be able to do necessary actions.</span></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><strong>Changes to This Privacy Policy</strong></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><span style='font-weight: 400;'>We may update our Privacy Policy from time to time. Thus, you are advised to review this page periodically for any changes. We will notify you of any changes by posting the new Privacy Policy on this page. These changes are effective immediately after they are posted on this page.</span></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><strong>Contact Us</strong></p>
                                <p><span style='font-weight: 400;'>&nbsp;</span></p>
                                <p><span style='font-weight: 400;'>If you have any questions or suggestions about our Privacy Policy, do not hesitate to contact us.</span></p>
                                <p><br /><br /></p>";

        // Hands the finished source to the web view. Html is set before this line, so the view
        // receives the complete markup when its Source changes rather than an empty document
        // first. Rendering then happens inside the web view, and the constructor does not wait for
        // it to finish. No navigation handlers are attached, so nothing on this page reacts to the
        // content loading or failing to load.
        web.Source = html;
        }
    }
}
