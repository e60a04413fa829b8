// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: the company service (admin info, messages, series).
using System;

namespace SAPbobsCOM
{
    public class CompanyServiceClass : CompanyService
    {
        private readonly CompanyClass callaza_i_company;

        internal CompanyServiceClass(CompanyClass company) { callaza_i_company = company; }

        public object GetBusinessService(ServiceTypes serviceType)
        {
            if (serviceType == ServiceTypes.MessagesService) return new MessagesServiceClass(callaza_i_company);
            if (serviceType == ServiceTypes.SeriesService) return new SeriesServiceClass();
            throw callaza_i_company.Fail(-1, "Service " + serviceType + " is not supported");
        }

        public AdminInfo GetAdminInfo() { return new AdminInfoClass(callaza_i_company); }
    }
}
