/*
 * Shows the app's terms of use and a toll fare disclaimer in a web view, using HTML embedded as a
 * string literal. It follows the same steps as the privacy page. The constructor builds the XAML
 * controls, wraps the literal in an HtmlWebViewSource and assigns it to the web view field web,
 * and that is the page's whole behaviour. Showing the page only renders text: it records no
 * acceptance and keeps no state between visits. The markup refers to no external resources, so it
 * needs no network access and reads the same offline. Changing the wording means editing the
 * literal and rebuilding.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIVINIX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Term : ContentPage
    {
        /// <summary>
        /// Called once per Term instance. Each call creates a fresh HtmlWebViewSource. The literal
        /// is a compile-time constant, so the long string is not rebuilt on each construction. The
        /// order of the steps inside is fixed, because the named controls must exist before the
        /// last statement uses web.
        /// </summary>
        public Term()
        {
            // Creates the page's controls from its XAML and sets the generated fields for named
            // elements, web among them. Moving the Source assignment above this call would
            // dereference a null field and throw a NullReferenceException. Code that reads any
            // other named control must likewise come after this call. If the XAML cannot be
            // loaded, the exception comes out of this call and the constructor does not finish.
            InitializeComponent();
            // The source holds markup rather than a URL, so the web view displays this string
            // directly. BaseUrl stays unset, which does no harm because the markup contains no
            // anchors, images or style sheets that would need a base to resolve against. A
            // relative path put into the markup would not resolve unless a base URL were supplied
            // too. Long paragraphs wrap to the width of the view, because nothing in the markup
            // sets a fixed width.
            var html = new HtmlWebViewSource();
            // This is a verbatim literal, so attribute values use single quotes; a double quote
            // would end the string unless doubled. Apostrophes inside the text, as in third
            // party's, are plain characters and need no escaping in this literal or in HTML text.
            // Curly quotes are written as entities. Unlike the privacy page, paragraphs follow one
            // another without spacer lines, except for the two paragraphs holding only &nbsp;, one
            // before GENERAL and one before Email. Headings wrapped in strong are bold, and body
            // spans use weight 400, which is normal weight. The final disclaimer paragraph has no
            // span, so it takes the web view's default text style. Continuation lines start at
            // column zero, so no leading indentation goes into the markup. There is no trailing
            // spacer, so the disclaimer's last line ends at the bottom of the scrolled content.
            html.Html = @"<p><span style='font-weight: 400;'>This section contains the Site Usage Agreement of this mobile application. The following terms and conditions apply to your access and the use of this mobile application and the services provided herein by Tollway Operations Ltd (&ldquo;TOL&rdquo;). By accessing this application and any of its pages, you are agreeing to be bound by these terms and conditions without limitation or qualification.</span></p>
<p><span style='font-weight: 400;'>If you do not accept these terms and conditions, please immediately discontinue your access to this application and/or use of the services.</span></p>
<p>&nbsp;</p>
<p><strong>GENERAL</strong></p>
<p><span style='font-weight: 400;'>This mobile application (&ldquo;TOL app&rdquo;) and services herein are operated, administered, maintained and developed by Tollway Operations Ltd (&ldquo;TOL, We, us or our&rdquo;, as the case may be) and its third party vendors. Your access of this mobile application and use of the services herein are governed by this Site Usage Agreement including any amendments made thereto and any other additional operating policies which we, at our sole discretion, may impose from time to time ( &ldquo;Terms of Site Usage&rdquo;).</span></p>
<p><span style='font-weight: 400;'>Further thereto, we also reserve the sole right and discretion to make any amendments to this Terms of Site Usage from time to time. You are encourage to regularly access this mobile application and your usage of the services herein subsequent to any such amendments made shall constitute your agreement and binding acceptance of the same.</span></p>
<p><span style='font-weight: 400;'>Notwithstanding anything contained herein, you agree and acknowledge that although this Terms of Site Usage regulate your access of this mobile application and use of the services herein, the said services shall also be subject to the applicable terms and conditions of any agreements which may govern the subscription and use of the same</span></p>
<p><strong>TERMS OF USE</strong></p>
<p><strong>Use of Information and Materials</strong></p>
<p><span style='font-weight: 400;'>Products and services referred to in this mobile application are offered by TOL and only in TOL&rsquo;s expressways network comprising of North-South Expressways (NSE) which consist of the New Klang Valley Expressway (NKVE), Seremban-Port Dickson Highway (SPDH) and North-South Expressway Central Link (ELITE), Penang Bridge, Malaysia-Singapore Second Link (Linkedua) and Butterworth-Kulim Expressway (BKE).</span></p>
<p><span style='font-weight: 400;'>There may be occasions where information published by third parties who are not affiliated with or in any way related to TOL is included in this mobile application. Such information is included to enhance your user experience and/or is presented for your convenience only. TOL shall not be deemed to endorse, recommend, approve, guarantee, promote or have any form of co-operation with such third parties nor to give any warranty in respect of such information unless otherwise stated by TOL.</span></p>
<p><strong>Copyrights and Trademarks</strong></p>
<p><span style='font-weight: 400;'>TOL and other third parties (where applicable) own the trademarks, trade names, logos and service marks displayed on this mobile application. These may not be used without the written permission of TOL or the third party owning the copyright and the trademarks.</span></p>
<p><span style='font-weight: 400;'>Materials on this site are protected by copyright. No part of these materials may be modified, reproduced, stored in a retrieval system, transmitted (in any form or by any means), copied, distributed, used for creating derivative works or used in any other way for commercial or public purposes without TOL&rsquo;s or the third party's prior written consent.</span></p>
<p><span style='font-weight: 400;'>This mobile application and the products, technology and processes contained herein may be the subject of other intellectual property rights owned by TOL or third parties. No license is granted in respect of such intellectual property rights other than as set out in this Terms of Site Usage. Your usage of this mobile application must not in any way infringe the intellectual property rights of any person.</span></p>
<p><strong>No Warranties</strong></p>
<p><span style='font-weight: 400;'>Whilst every care has been taken in preparing the information and materials contained in this mobile application, it does not, however, make any warranties or representations as to its accuracy or completeness. TOL periodically adds, changes, improves, or updates the information and documents on this Site (including but not limited to products, pricings, programs, events, and offers) without notice. TOL assumes no liability or responsibility for any errors or omissions in the content of this Site. In particular, no warranty regarding non-infringement, security, accuracy, fitness for a particular purpose or freedom from computer viruses is given in connection with such information and materials. Your use of this Site is at your own risk. such information and materials are provided 'as is' without warranty of any kind, either express or implied.</span></p>
<p><strong>Linked websites</strong></p>
<p><span style='font-weight: 400;'>This mobile application may contain links to websites maintained by third parties (&ldquo;External Sites&rsquo;). These External Sites are provided for your reference only and do not represent in any way whatsoever our endorsement or sanction of the same. Accordingly, we shall not be responsible or liable for your access and use of the same or any information or materials available therein. We shall also not be responsible for any form of transmission or communication between you and the said third party or your participation or use of their information, materials, services or promotions. For this purpose, you agree to be solely responsible for the same or any portion hereof.</span></p>
<p><span style='font-weight: 400;'>TOL is not responsible for the contents available on or the set-up of any other mobile applications linked to this site. Access to and use of such other mobile applications is at the user's own risk and subject to any terms and conditions applicable to such access/use. By providing hyperlinks to other websites, TOL shall not be deemed to endorse, recommend, approve, guarantee or introduce any third parties or the service/products they provide on their web site, or have any form of cooperation with such third parties and web sites. TOL is not a party to any contractual arrangements entered into between you and the provider of the external websites unless otherwise expressly specified or agreed to by TOL.</span></p>
<p>&nbsp;</p>
<p><strong>Email</strong></p>
<p><span style='font-weight: 400;'>Email messages sent to TOL over the Internet cannot be guaranteed to be completely secure. TOL is not responsible for any damages incurred by users if they send a message to TOL, or if TOL sends a message, over the Internet.</span></p>
<p><strong>Limitation of Liability</strong></p>
<p><span style='font-weight: 400;'>Other than those incurred as an obligation to a customer by agreement or in law, in no event will TOL be liable for any damages, including without limitation to direct or indirect, special, incidental or consequential damages, losses or expenses arising in connection with this mobile application or use thereof; or inability to use by any party or in connection with any failure of performance, error, omission, interruption, defect, delay in operation or transmission, computer virus or line or system failure; or arising from or in connection with any fraud or dishonest conduct of any third party including without limitation hacking and phishing, even if TOL, or representatives thereof, have been advised of the possibility of such damages, losses or expenses.</span></p>
<p><strong>Transmitting over the Internet</strong></p>
<p><span style='font-weight: 400;'>Due to the nature of the Internet, transactions may be subject to interruption, transmission blackout, delayed transmission and incorrect data transmission. TOL is not liable for malfunctions in communications facilities not under its control that may affect the accuracy or timeliness of messages and transactions you send.</span></p>
<p><strong>Downloading</strong></p>
<p><span style='font-weight: 400;'>TOL do not represent or warrant that the Site will be available and meet your requirements, that access will not be interrupted, that there will be no delays, failures, errors or omissions or loss of transmitted information, that no viruses or other contaminating or destructive properties will be transmitted or that no damage will occur to your mobile phone. You have sole responsibility for adequate protection and back up of data and/or equipment and for undertaking reasonable and appropriate precautions to scan for computer viruses or other destructive properties. TOL makes no representations or warranties regarding the accuracy, functionality or performance of any third party software that may be used in connection with the Site.</span></p>
<p><strong>Law and Jurisdiction</strong></p>
<p><span style='font-weight: 400;'>Notwithstanding from where you gain or attempt to gain access to this mobile application and/or the services herein, you agree that this Terms of Site Usage, your performance and conduct under it, your access to this mobile application use of the services herein and/or content and any disputes arising thereunder shall, at all times, be governed by and construed in accordance with laws of Malaysia. Further, you agree to submit and be bound by the exclusive jurisdiction of the Courts of Malaysia.</span></p>
<p><strong>IMPORTANT:</strong><span style='font-weight: 400;'> By accessing this mobile application and any of its pages you are agreeing to the terms set out above.</span></p>
<p><strong>TOLL FARE DISCLAIMER</strong></p>
<p>The toll fares published on this app are provided for information purposes only, are indicative in nature and may differ from other sites that provide similar information. Such fares may be the combination of fares between highways operated by TOL, are not necessarily represent the terms that would apply to actual toll transactions.</p>";

            // Assigns the completed source, so the web view gets the whole document at once
            // instead of a partial one. Rendering happens inside the web view after this point,
            // and the constructor returns without waiting for it. No Navigating or Navigated
            // handler is attached, so the page does not react to the load succeeding or failing.
            // Assigning a different HtmlWebViewSource to Source afterwards would replace the
            // displayed text entirely.
            web.Source = html;
        }
    }
}
