CREATE TABLE em_tEinstellung (
    kBenutzer INT NOT NULL,
    cTyp NVARCHAR(255) NOT NULL,
    cComputername NVARCHAR(255) NOT NULL,
    cName NVARCHAR(255) NOT NULL,
    cWert NVARCHAR(4000) NULL,
    dErstellt DATETIME NOT NULL
)
